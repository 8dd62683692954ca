/*
 * Holds the rank table and turns a level into a rank. Init parses tier rows, each with tier id
 * idx, sub-level count lv and stars per sub-level star, and sorts them by idx because iDan walks
 * them in that order. iDan returns the tier and gives sub-level and stars through out parameters.
 * strDan turns a tier and sub-level into the display name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelItemData
{
    public int idx;
    public int lv;
    public int star;
}

public static class LevelUtil
{
    [Serializable]
    public class LevelItemGroup
    {
        public List<LevelItemData> datas;
    }

    static List<LevelItemData> levelItems = new List<LevelItemData>();

    public static void Init(string _text)
    {
        LevelItemGroup _data = JsonUtility.FromJson<LevelItemGroup>(_text);
        levelItems = _data.datas;
        levelItems.Sort((x, y) => { return x.idx.CompareTo(y.idx); });
        levelItems.AsReadOnly();
    }

    public static int getNeedCnt(int lv)
    {
        // A tier with no row gives 0.
        LevelItemData _data = levelItems.Find(x =>
        {
            return x.idx.Equals(lv);
        });

        if(_data!=null)
        {
            return _data.star;
        }
        return 0;
    }

    public static int iDan(int currLv, out int _lv, out int _stars)
    {
        int _all = 0;
        // Every four levels earn one star, so level 21 gives 5.
        int _iDan = (currLv - 1) / 4;

        int _max = 7;
        _lv = -1;
        _stars = _iDan;        
        for (int i = 0; i < levelItems.Count; i++)
        {
            LevelItemData _data = levelItems[i];
            _all = _data.lv * _data.star;
            // _iDan holds the stars left after earlier tiers. A tier holding more than that is the
            // current one; otherwise its total is subtracted and the walk moves on.
            if (_all > _iDan)
            {
                _lv = 1;
                _stars = 0;                

                _max = _data.idx;
                // Tier 7 has no sub-levels: _lv is -1 and all remaining stars are reported.
                if (_data.idx.Equals(7))
                {
                    _lv = -1;
                    _stars = _iDan;
                    break;
                }

                // Example with lv 3, star 3 and 5 stars left: j=1 gives 3<5, so sub-level 2; j=2
                // gives 6≥5, so stars are 5-3=2. An exactly full sub-level, such as 3 left, stays
                // at sub-level 1 with 3 stars.
                for (int j = 1; j <= _data.lv; j++)
                {
                    if (j * _data.star < _iDan)
                    {
                        _lv++;
                    }
                    else
                    {
                        _stars = _iDan - (j - 1) * _data.star;
                        break;
                    }
                }
                break;
            }
            else
            {
                _iDan -= _all;
            }
        }
        // When no tier holds the stars, the defaults stand: tier 7, sub-level -1 and the leftover
        // stars.
        return _max;
    }

    public static string strDan(int dan , int lv)
    {
        string _strDan = string.Empty;

        switch (dan)
        {
            case 1:
                _strDan = "倔强青铜";
                break;
            case 2:
                _strDan = "秩序白银";
                break;
            case 3:
                _strDan = "荣耀黄金";
                break;
            case 4:
                _strDan = "尊贵铂金";
                break;
            case 5:
                _strDan = "永恒钻石";                
                break;
            case 6:
                _strDan = "至尊星曜";
                break;
            case 7:
                _strDan = "水果王者";
                break;
        }

        // lv -1, as iDan gives for tier 7, adds no numeral.
        switch (lv)
        {
            case 1:
                _strDan += "I";
                break;
            case 2:
                _strDan += "II";
                break;
            case 3:
                _strDan += "III";
                break;
            case 4:
                _strDan += "IV";
                break;
            case 5:
                _strDan += "V";
                break;
        }

        return _strDan;
    }
}
