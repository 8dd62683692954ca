/*
 * Builds the list of map blocks for a level and keeps it in a cache until LevelOver marks the
 * level finished. The level table (maps) gives the block types for each level index. The catalogue
 * (mapitems) holds the candidate blocks of each type, each block stored as underscore-separated
 * integers. On a new level one candidate per type is drawn at random and the chosen positions are
 * saved as JSON in UserDataUtil.mapdata, so reloading the same level rebuilds the same blocks.
 * LevelOver also draws a reward number from 0 to 24 not already in the saved list. InitData must
 * run before any of this.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapJson : Algorithm.TClass
{
    public int type;
    public List<int> json;
}

[Serializable]
public class MapItemData
{
    public int type;
    public string maps;
}

[Serializable]
public class MapData
{
    public int index;
    public int type;
}

public static class MapUtil
{
    #region 数据
    /// <summary>
    /// Parsed copy of the saved map choice; InitData and LevelOver set it to null so the next build
    /// reads it again from UserDataUtil.mapdata.
    /// </summary>
    static MapSaveData mapdata = null;
    static List<MapJson> mapJsons = new List<MapJson>();
    static List<MapData> maps = new List<MapData>();
    static List<MapItemData> mapitems = new List<MapItemData>();
    // 地图信息
    public static List<MapJson> GetMapJsons(int level)
    {
        // The level argument is not checked on this path, so the cached list is returned until
        // LevelOver sets overLevel.
        if (!overLevel && mapJsons.Count > 0)
        {
            return mapJsons;
        }
        overLevel = false;
        mapJsons = new List<MapJson>();
        bool _isUpdate = false;
        if (string.IsNullOrEmpty(UserDataUtil.mapdata))
        {
            _isUpdate = true;
        }
        else
        {
            if (mapdata == null)
            {
                mapdata = JsonUtility.FromJson<MapSaveData>(UserDataUtil.mapdata);
            }
            // Only a save for the same level is reused; any other saved level causes a fresh
            // random build that overwrites it.
            if (mapdata.level.Equals(level))
            {
                _isUpdate = false;
            }
            else
            {
                _isUpdate = true;
            }
        }

        if (_isUpdate)
        {
            // 重新生成地图信息
            int _level = level;
            // Levels past 603 wrap around the table: 604 maps to 1, and 1206 maps to 603.
            if (_level > 603)
            {
                _level = (_level - 1) % 603 + 1;
            }
            // One block is produced for each table row of the wrapped level, in table order, while
            // the save below records the unwrapped level.
            List<MapData> _maps = maps.FindAll(x => x.index.Equals(_level));
            mapdata = new MapSaveData();
            mapdata.maps = new List<MapSaveItem>();
            mapdata.level = level;

            for (int i = 0; i < _maps.Count; i++)
            {
                // The returned index is a position inside this type's filtered list, so getMapItem
                // must filter the same way and the catalogue order must stay stable between saves.
                int _id = RandomMapItem(_maps[i].type, out MapItemData _mapItemData);

                MapSaveItem mapSaveItem = new MapSaveItem()
                {
                    type = _maps[i].type,
                    idx = _id
                };
                mapdata.maps.Add(mapSaveItem);
                mapJsons.Add(new MapJson()
                {
                    type = _maps[i].type,
                    json = getInt(_mapItemData.maps)
                });
            }

            // The new choice is saved at once, so the same blocks come back if the level is
            // reloaded before it ends.
            UserDataUtil.mapdata = JsonUtility.ToJson(mapdata);
        }
        else
        {
            for (int i = 0; i < mapdata.maps.Count; i++)
            {
                MapItemData mapItem = getMapItem(mapdata.maps[i].type, mapdata.maps[i].idx);
                mapJsons.Add(new MapJson()
                {
                    type = mapItem.type,
                    json = getInt(mapItem.maps)
                });
            }
        }
        return mapJsons;
    }
    public static int iRwdCnt = 0;
    // 获取数组
    private static List<int> getInt(string _maps)
    {
        List<int> result = new List<int>();
        // For example, "3_0_12" gives [3, 0, 12]; an empty or non-numeric part makes int.Parse
        // throw FormatException.
        string[] _strs = _maps.Split('_');
        for (int i = 0; i < _strs.Length; i++)
        {
            result.Add(int.Parse(_strs[i]));
        }
        return result;
    }
    // 获取地图的模块
    static MapItemData getMapItem(int type, int idx)
    {
        // idx counts within the entries of this type, not within the whole catalogue; an index
        // beyond them throws ArgumentOutOfRangeException.
        return mapitems.FindAll(x => x.type.Equals(type))[idx];
    }
    // 随机获取地图模块,_num为数据库中的索引，_mapItemData为数据库的地图数据
    static int RandomMapItem(int type, out MapItemData _mapItemData)
    {
        List<MapItemData> _mapItems = mapitems.FindAll(x => x.type.Equals(type));
        // The integer Random.Range excludes its maximum, so num is already below Count whenever
        // Count is positive.
        int num = UnityEngine.Random.Range(0, _mapItems.Count);
        if (num >= _mapItems.Count)
        {
            num = _mapItems.Count - 1;
        }
        _mapItemData = _mapItems[num];
        return num;
    }

    static bool overLevel = false;

    /// <summary>
    /// The reward history is stored as numbers joined by underscores. For example, with the save
    /// "4_7", _num starts at 4 and is redrawn until it is neither 4 nor 7, say 11, and the save
    /// becomes "4_7_11".
    /// </summary>
    public static void LevelOver(out int _num)
    {
        _num = -1;
        overLevel = true;
        // Only the cached copy is cleared; the saved JSON keeps the old level, so the next
        // GetMapJsons call sees a level mismatch and rebuilds.
        mapdata = null;
        string _saveStr = UserDataUtil.mapRwds;
        if (string.IsNullOrEmpty(_saveStr))
        {
            _num = UnityEngine.Random.Range(0, 25);
            _saveStr = _num.ToString();
            UserDataUtil.mapRwds = _saveStr;
        }
        else
        {
            string[] _strs = _saveStr.Split('_');
            List<int> _tempArray = new List<int>();
            for (int i = 0; i < _strs.Length; i++)
            {
                _tempArray.Add(int.Parse(_strs[i]));
            }
            // 已经通过的关卡勾选
            _num = _tempArray[0];
            // With all 25 saved a new round starts from that first number; otherwise it is always
            // present, so the loop draws at least once.
            if (_tempArray.Count >= 25)
            {
                _tempArray.Clear();
                _saveStr = string.Empty;
            }
            while (_tempArray.Contains(_num))
            {
                _num = UnityEngine.Random.Range(0, 25);
            }
            if (string.IsNullOrEmpty(_saveStr))
            {
                _saveStr = _num.ToString();
            }
            else
            {
                _saveStr = _saveStr + "_" + _num.ToString();
            }
            UserDataUtil.mapRwds = _saveStr;
        }
    }

    /// <summary>
    /// Number of blocks in the current cached list.
    /// </summary>
    public static int Prog
    {
        get
        {
            return mapJsons.Count;
        }
    }
    #endregion
    #region 私有部分
    /// <summary>
    /// JsonUtility cannot read a top-level array, so each list is wrapped in an object with a datas
    /// field.
    /// </summary>
    [System.Serializable]
    public class MapItemDataGroup
    {
        public List<MapItemData> datas;
    }
    [System.Serializable]
    public class MapDataGroup
    {
        public List<MapData> datas;
    }
    [System.Serializable]
    public class MapSaveItem
    {
        public int type;
        public int idx;
    }
    [System.Serializable]
    public class MapSaveData
    {
        public int level;
        public List<MapSaveItem> maps;
    }

    /// <summary>
    /// _txt1 is the level table and _tex2 the block catalogue; mapJsons and overLevel are left as
    /// they are, so an existing cached list is still returned.
    /// </summary>
    public static void InitData(string _txt1, string _tex2)
    {
        // 初始化
        mapdata = null;
        MapItemDataGroup mapItemDataGroup = JsonUtility.FromJson<MapItemDataGroup>(_tex2);
        maps = JsonUtility.FromJson<MapDataGroup>(_txt1).datas;
        mapitems = mapItemDataGroup.datas;
        maps.AsReadOnly();
        mapitems.AsReadOnly();
    }
    #endregion
}
