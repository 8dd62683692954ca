/*
 * Loads the equipment table from JSON and answers queries on it. getEquips filters by unlock type,
 * and getSpendIconByType and getStrByType give the price, currency icon and label for a type.
 * getRandomEquip combines the filtered table with the player's owned weapons from UserDataUtil.
 * Init must run first, since every query reads the list it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EquipUtil
{
    public class EquipGroupData
    {
        public List<EquipItemData> datas;
    }

    static List<EquipItemData> _equips = new List<EquipItemData>();

    public static void Init(string _text)
    {
        EquipGroupData _datas = JsonUtility.FromJson<EquipGroupData>(_text);
        _equips = _datas.datas;
        _equips.AsReadOnly();
    }

    public static List<EquipItemData> getEquips(int type = -1)
    {
        // With -1 this returns the stored list itself, so a caller's edits change the table. Any
        // other type gets a new filtered list, empty when nothing matches.
        List<EquipItemData> _equips = new List<EquipItemData>();
        if (type.Equals(-1))
        {
            _equips = EquipUtil._equips;
        }
        else
        {
            _equips  = EquipUtil._equips.FindAll(x =>
              {
                  return x.unlocktype.Equals(type);
              });
        }
        return _equips;
    }

    public static string getStrByType(int type)
    {
        switch (type)
        {
            // Types 1 and 2 share one label and differ only in the price given by
            // getSpendIconByType.
            case 1:
            case 2:
                return "金币购买";
            case 3:
                return "钻石购买";
            case 4:
                return "转盘获得";
        }
        return string.Empty;
    }

    public static string getSpendIconByType(int type , out int num)
    {
        num = 0;
        switch (type)
        {
            // Returns the icon key and sets num to the price; for example, type 2 gives "coin" and
            // 5000. Unknown types give the empty string with num 0.
            case 1:
                num = 1500;
                return "coin";
            case 2:
                num = 5000;
                return "coin";
            case 3:
                num = 200;
                return "gem";

        }
        return string.Empty;
    }

    /// <summary>
    /// Picks among equips of this unlock type that the player does not own with dur "max". If all
    /// are owned, there is none and the result is null.
    /// </summary>
    public static EquipItemData getRandomEquip(int type)
    {
        List<EquipItemData> _dataAll = getEquips(type);
        List<EquipItemData> _datas = new List<EquipItemData>();
        List<WeaponSaveData> _weapondatas = UserDataUtil.owenWeapon;
        for (int i = 0; i < _dataAll.Count; i++)
        {
            // An owned weapon matches an equip when its saved name equals the equip's icon key.
            WeaponSaveData _data = _weapondatas.Find(x =>
            {
                return x.name.Equals(_dataAll[i].icon);
            });

            if (_data==null|| !_data.name.Equals(_dataAll[i].icon) || !_data.dur.Equals("max"))
            {
                _datas.Add(_dataAll[i]);
            }
        }

        if (_datas.Count == 0) return null;
        // Int Range excludes the upper bound, so the index is always valid.
        int _rand = UnityEngine.Random.Range(0, _datas.Count);
        return _datas[_rand];
    }
}
