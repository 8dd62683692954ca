/*
 * Builds and holds the achievement groups from two JSON texts. InitData parses a list of group
 * indices and a flat list of achievement entries, then buckets the entries by their index field
 * into one AchieveGroupData per listed index. The groups sit in a static list that getAchieveDatas
 * hands out directly, so InitData must run before any read, and each call replaces the groups
 * wholesale. getStrByType turns an achievement type number into its display format string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchiveListData
{
    public int idx;
    public string title;
}

public static class AchieveUtil
{
    [Serializable]
    public class AchieveListInfo
    {
        public List<AchiveListData> datas;
    }

    [Serializable]
    public class AchieveGroupInfo
    {
        public List<AchieveData> datas;
    }

    static List<AchieveGroupData> _achieveDatas = new List<AchieveGroupData>();

    public static void InitData(string _text , string _text2)
    {
        // Reset first so a second call does not append to the groups of the first.
        _achieveDatas = new List<AchieveGroupData>();

        AchieveListInfo _info = JsonUtility.FromJson<AchieveListInfo>(_text);
        AchieveGroupInfo _infogroup = JsonUtility.FromJson<AchieveGroupInfo>(_text2);

        for (int i = 0; i < _info.datas.Count; i++)
        {
            AchieveGroupData data = new AchieveGroupData();
            int _idx = _info.datas[i].idx;
            // FindAll keeps the entries' JSON order. An index with no entries gets an empty list,
            // and entries whose index is in no listed group are dropped. A repeated idx yields two
            // groups with the same entries.
            List<AchieveData> _datas =_infogroup.datas.FindAll(x =>
            {
                return x.index.Equals(_idx);
            });

            data.datas = _datas;

            data.index = _idx;
            _achieveDatas.Add(data);
        }
        _achieveDatas.AsReadOnly();
    }

    public static List<AchieveGroupData> getAchieveDatas
    {
        get
        {
            return _achieveDatas;
        }
    }

    /// <summary>
    /// 0 持刀
    /// 1 转盘
    /// 2 三叉戟
    /// 3 视频
    /// 4 lv
    /// 5 西瓜
    /// 6 苹果
    /// 7 橙子
    /// 8 芒果
    /// 9 柠檬
    /// 10 菠萝
    /// 11 猕猴桃
    /// 12段位
    /// </summary>
    public static string getStrByType(int type)
    {
        // Unknown types fall through with the empty string. Type 12's format takes two arguments,
        // the others one.
        string _str = string.Empty;
        switch (type)
        {
            case 0:
                _str = "解锁{0}把刀";
                break;
            case 1:
                _str = "累计转盘抽奖{0}次";
                break;
            case 2:
                _str = "累计使用三叉戟{0}次";
                break;
            case 3:
                _str = "累计观看视频{0}次";
                break;
            case 4:
                _str = "累计解锁关卡{0}次";
                break;
            case 5:
                _str = "累计切西瓜{0}个";
                break;
            case 6:
                _str = "累计切苹果{0}个";
                break;
            case 7:
                _str = "累计切橙子{0}个";
                break;
            case 8:
                _str = "累计切芒果{0}个";
                break;
            case 9:
                _str = "累计切柠檬{0}个";
                break;
            case 10:
                _str = "累计切菠萝{0}个";
                break;
            case 11:
                _str = "累计切奇异果{0}个";
                break;
            case 12:
                _str = "{0}{1}星";
                break;
        }

        return _str;
    }
}
