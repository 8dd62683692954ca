/*
 * Keeps all player progress in PlayerPrefs under fixed string keys, and most getters create a
 * missing key with its default before reading it. Owned weapons are stored as one JSON string
 * under "owenWeapon": ChangeWeapon, AddWeapon and RemoveWeapon each seed the starting list, read
 * it, edit it and write the whole string back. Task progress is kept as int counters chosen by a
 * type number 0..12, and claimed reward tiers are kept under "task_reward_" plus the task index.
 * MapUtil reads and writes the mapdata and mapRwds strings to keep a level's layout and its drawn
 * rewards across restarts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps the weapon list in an object because JsonUtility serializes an object at the top level,
/// not a bare list. It is the root type stored under "owenWeapon".
/// </summary>
[Serializable]
public class WeaponSaveGroupData
{
    public List<WeaponSaveData> datas;
}
/// <summary>
/// dur is a string holding either "max" or a whole number, which AddWeapon parses with int.Parse
/// and sums.
/// </summary>
[Serializable]
public class WeaponSaveData
{
    public string name;
    public string dur;
}

/// <summary>
/// All player progress kept in PlayerPrefs. Getters write the default when a key is missing.
/// </summary>
public static class UserDataUtil
{
    #region 数据
    // 段位记录
    public static string userDan
    {
        get
        {
            if (!PlayerPrefs.HasKey("dan"))
            {
                // Two underscore-separated numbers, starting as "0_0".
                PlayerPrefs.SetString("dan", "0_0");
            }
            return PlayerPrefs.GetString("dan");
        }
        set
        {
            PlayerPrefs.SetString("dan", value);
        }
    }
    /// <summary>
    /// Holds the JSON of MapUtil.MapSaveData. An empty string makes MapUtil.GetMapJsons generate
    /// and save a fresh layout instead of reloading one.
    /// </summary>
    public static string mapdata
    {
        get
        {
            if (!PlayerPrefs.HasKey("mapdata"))
            {
                PlayerPrefs.SetString("mapdata", string.Empty);
            }
            return PlayerPrefs.GetString("mapdata");
        }
        set
        {
            PlayerPrefs.SetString("mapdata", value);
        }
    }
    // 忍者刀的次数
    public static int threeCnt
    {
        get
        {
            if (!PlayerPrefs.HasKey("three"))
            {
                PlayerPrefs.SetInt("three", 0);
            }
            return PlayerPrefs.GetInt("three");
        }
        set
        {
            // Negative counts are stored as 0.
            if (value <= 0)
            {
                PlayerPrefs.SetInt("three", 0);
            }
            else
            {
                PlayerPrefs.SetInt("three", value);
            }
        }
    }
    // 当前关卡
    public static int userLv
    {
        // Starts at 1. MapUtil wraps levels above 603 back into its table, so this value can keep
        // growing.
        get
        {
            if (!PlayerPrefs.HasKey("curLevel"))
            {
                PlayerPrefs.SetInt("curLevel", 1);
            }
            return PlayerPrefs.GetInt("curLevel");
        }
        set
        {
            PlayerPrefs.SetInt("curLevel", value);
        }
    }
    // 签到次数
    public static int signCnt
    {
        get
        {
            if (!PlayerPrefs.HasKey("signcnt"))
            {
                PlayerPrefs.SetInt("signcnt", 0);
            }
            return PlayerPrefs.GetInt("signcnt");
        }
        set
        {
            PlayerPrefs.SetInt("signcnt", value);
        }
    }
    // 签到时间
    public static int lastSignTime
    {
        get
        {
            if (!PlayerPrefs.HasKey("lastsignTime"))
            {
                // The default is one day before now, so the first sign-in is allowed at once.
                PlayerPrefs.SetInt("lastsignTime", GlobalConst.ConvertDateTimeToInt(DateTime.Now.AddDays(-1)));
            }
            return PlayerPrefs.GetInt("lastsignTime");
        }
        set
        {
            PlayerPrefs.SetInt("lastsignTime", value);
        }
    }
    // 金币记录
    public static int coin
    {
        // There is no HasKey default here; PlayerPrefs.GetInt returns 0 for a missing key, so coin
        // reads 0 even before InitData runs.
        get
        {
            return PlayerPrefs.GetInt("coin");
        }
        set
        {
            // Coins never go below 0. Subtracting past zero clamps to 0.
            if (value >= 0)
            {
                PlayerPrefs.SetInt("coin", value);
            }
            else
            {
                PlayerPrefs.SetInt("coin", 0);
            }
        }
    }

    // 钻石记录
    public static int diamond
    {
        get
        {
            return PlayerPrefs.GetInt("diamond");
        }
        // Uses the same clamp as coin: a negative value, such as 5 minus 8, stores 0.
        set
        {
            if (value >= 0)
            {
                PlayerPrefs.SetInt("diamond", value);
            }
            else
            {
                PlayerPrefs.SetInt("diamond", 0);
            }
        }
    }

    /// <summary>
    /// Creates the coin and diamond keys, then writes them again through the setters.
    /// </summary>
    public static void InitData()
    {
        if (!PlayerPrefs.HasKey("coin"))
        {
            PlayerPrefs.SetInt("coin", 0);
        }
        if (!PlayerPrefs.HasKey("diamond"))
        {
            PlayerPrefs.SetInt("diamond", 0);
        }
        // Writing through the setters clamps any negative stored value to 0.
        coin = PlayerPrefs.GetInt("coin");
        diamond = PlayerPrefs.GetInt("diamond");
    }

    // 所拥有的武器
    public static List<WeaponSaveData> owenWeapon
    {
        // Each read deserializes a new list from PlayerPrefs, so edits to the returned list are
        // not saved. Use AddWeapon, ChangeWeapon or RemoveWeapon instead.
        get
        {
            if (!PlayerPrefs.HasKey("owenWeapon"))
            {
                // With an empty icon, AddWeapon only creates the default list holding weapon1_0
                // with duration "max".
                AddWeapon("", "");
            }

            WeaponSaveGroupData groupData = JsonUtility.FromJson<WeaponSaveGroupData>(PlayerPrefs.GetString("owenWeapon"));
            return groupData.datas;
        }
    }
    // 已经通过的地图及奖励
    public static string mapRwds
    {
        // An underscore-separated list of reward numbers 0..24, added to by MapUtil.LevelOver. An
        // empty string means none has been drawn yet.
        get
        {
            if (!PlayerPrefs.HasKey("mapRwds"))
            {
                PlayerPrefs.SetString("mapRwds", "");
            }
            return PlayerPrefs.GetString("mapRwds");
        }
        set
        {
            PlayerPrefs.SetString("mapRwds", value);
        }
    }
    // 地图信息
    public static string maps
    {
        get
        {
            if (!PlayerPrefs.HasKey("maps"))
            {
                PlayerPrefs.SetString("maps", "");
            }
            return PlayerPrefs.GetString("maps");
        }
        set
        {
            PlayerPrefs.SetString("maps", value);
        }
    }
    // 使用的武器
    public static string useWeapon
    {
        // The default matches the starting weapon that the weapon methods seed into the owned
        // list, so the equipped weapon is always one the list starts with.
        get
        {
            if (!PlayerPrefs.HasKey("useWeapon"))
            {
                PlayerPrefs.SetString("useWeapon", "weapon1_0");
            }
            return PlayerPrefs.GetString("useWeapon");
        }
        set
        {
            PlayerPrefs.SetString("useWeapon", value);
        }
    }
    /// <summary>
    /// Sets the duration of a weapon already owned.
    /// </summary>
    public static void ChangeWeapon(string icon, string _dur, Action action = null)
    {
        // Seeds the same starting list as AddWeapon, so the read below always finds saved JSON.
        if (!PlayerPrefs.HasKey("owenWeapon"))
        {
            WeaponSaveGroupData groupData = new WeaponSaveGroupData()
            {
                datas = new List<WeaponSaveData>()
            };
            // 初始武器
            groupData.datas.Add(new WeaponSaveData()
            {
                name = "weapon1_0",
                dur = "max"
            });
            PlayerPrefs.SetString("owenWeapon", JsonUtility.ToJson(groupData));
        }
        if (!string.IsNullOrEmpty(icon))
        {
            // Works on a fresh copy parsed from PlayerPrefs. The change only persists through the
            // SetString call below.
            WeaponSaveGroupData groupData = JsonUtility.FromJson<WeaponSaveGroupData>(PlayerPrefs.GetString("owenWeapon"));
            WeaponSaveData _saveData = new WeaponSaveData()
            {
                dur = _dur,
                name = icon
            };
            // The icon must already be owned. Otherwise FindIndex returns -1.
            int _temp = groupData.datas.FindIndex(x => x.name.Equals(_saveData.name));

            groupData.datas[_temp].dur = _dur;
            PlayerPrefs.SetString("owenWeapon", JsonUtility.ToJson(groupData));
            // The callback runs only after the save, and only when icon is non-empty.
            if (action != null)
            {
                action();
            }
        }
    }
    /// <param name="_dur">只起到叠加时间的作用，如果是永久就不会被覆盖</param>
    public static void AddWeapon(string icon, string _dur, Action action = null)
    {
        // When no list has been saved yet, this creates one with the permanent starting weapon
        // before any grant is applied.
        if (!PlayerPrefs.HasKey("owenWeapon"))
        {
            WeaponSaveGroupData groupData = new WeaponSaveGroupData()
            {
                datas = new List<WeaponSaveData>()
            };
            // 初始武器
            groupData.datas.Add(new WeaponSaveData()
            {
                name = "weapon1_0",
                dur = "max"
            });
            PlayerPrefs.SetString("owenWeapon", JsonUtility.ToJson(groupData));
        }
        // With an empty icon the method stops after seeding. Nothing is equipped, no task counter
        // changes and the callback does not run.
        if (!string.IsNullOrEmpty(icon))
        {
            WeaponSaveGroupData groupData = JsonUtility.FromJson<WeaponSaveGroupData>(PlayerPrefs.GetString("owenWeapon"));
            WeaponSaveData _saveData = new WeaponSaveData()
            {
                dur = _dur,
                name = icon
            };
            int _temp = groupData.datas.FindIndex(x => x.name.Equals(_saveData.name));
            // The index is checked for range and name again before use. A miss goes to the else
            // branch and adds the weapon as new.
            if (_temp >= 0 && groupData.datas.Count > _temp && groupData.datas[_temp].name.Equals(_saveData.name))
            {
                // "max" means permanent. Permanent weapons are never changed, and a "max" grant
                // turns a timed weapon permanent.
                if (!groupData.datas[_temp].dur.Equals("max"))
                {
                    if (_saveData.dur.Equals("max"))
                    {
                        groupData.datas[_temp].dur = "max";
                    }
                    else
                    {
                        // Timed durations are summed as ints: "30" plus "20" stores "50".
                        int _d = int.Parse(groupData.datas[_temp].dur);
                        _d += int.Parse(_saveData.dur);
                        groupData.datas[_temp].dur = _d.ToString();
                    }
                }
            }
            else
            {
                // 新增武器
                groupData.datas.Add(_saveData);
                // Only a weapon that was not owned before adds 1 to the "unlock_knife" counter
                // (task type 0). Extending a weapon already owned does not count.
                RefreshTask(0, 1);
            }
            // Equips the weapon even when it was already owned.
            useWeapon = icon;
            // The list is written after useWeapon, so both the new equip and the updated list are
            // stored before the callback runs.
            PlayerPrefs.SetString("owenWeapon", JsonUtility.ToJson(groupData));
            if (action != null)
            {
                action();
            }
        }
    }
    /// <summary>
    /// Removes a weapon from the owned list. Missing icons are ignored, and useWeapon is not
    /// changed.
    /// </summary>
    public static void RemoveWeapon(string icon)
    {
        // Seeds the starting list the same way, so removing from a never-saved list still leaves
        // the default list stored.
        if (!PlayerPrefs.HasKey("owenWeapon"))
        {
            WeaponSaveGroupData groupData = new WeaponSaveGroupData()
            {
                datas = new List<WeaponSaveData>()
            };
            // 初始武器
            groupData.datas.Add(new WeaponSaveData()
            {
                name = "weapon1_0",
                dur = "max"
            });
            PlayerPrefs.SetString("owenWeapon", JsonUtility.ToJson(groupData));
        }
        if (!string.IsNullOrEmpty(icon))
        {
            WeaponSaveGroupData groupData = JsonUtility.FromJson<WeaponSaveGroupData>(PlayerPrefs.GetString("owenWeapon"));
            // Only the first entry with this name is removed. Any duplicates stay in the list.
            int _temp = groupData.datas.FindIndex(x => x.name.Equals(icon));
            if (_temp >= 0 && groupData.datas[_temp].name.Equals(icon))
            {
                groupData.datas.RemoveAt(_temp);
            }
            // The list is written back even when no entry matched.
            PlayerPrefs.SetString("owenWeapon", JsonUtility.ToJson(groupData));
        }
    }
    // 任务情况
    // 0 解锁5种刀
    // 1 幸运大转盘
    // 2 忍者刀
    // 3 看视频
    // 4 解锁关卡
    // 5 切西瓜
    // 6 切苹果
    // 7 切橘子
    // 8 切芒果
    // 9 切柠檬
    // 10 切菠萝
    // 11 切猕猴桃
    // 12 升级武器
    // task
    public static int getNumOfDataProgress(int type)
    {
        // Maps a task type to its PlayerPrefs counter key. RefreshTask uses the same keys for
        // types 0..12.
        string strType = string.Empty;
        switch (type)
        {
            case 0: strType = "unlock_knife"; break;
            case 1: strType = "rotary_draw"; break;
            case 2: strType = "use_three"; break;
            case 3: strType = "open_video"; break;
            case 4: strType = "unlock_level"; break;
            case 5: strType = "cut_watermelon"; break;
            case 6: strType = "cut_apple"; break;
            case 7: strType = "cut_orange"; break;
            case 8: strType = "cut_mango"; break;
            case 9: strType = "cut_lemon"; break;
            case 10: strType = "cut_pineapple"; break;
            case 11: strType = "cut_kivi"; break;
            case 12: strType = "upgrade"; break;
            default: strType = string.Empty; break;
        }
        // A missing counter is created as 0, so a task not yet touched reads 0.
        if (!PlayerPrefs.HasKey(strType))
        {
            PlayerPrefs.SetInt(strType, 0);
        }
        return PlayerPrefs.GetInt(strType);
    }
    // 刷新任务
    public static void RefreshTask(int type, int num)
    {
        // Types 0..11 add num to their counter. For example, cut_apple at 3 with RefreshTask(6, 2)
        // becomes 5. Type 12 overwrites instead of adding, and any other type changes nothing.
        int cnt = 0;
        switch (type)
        {
            case 0:
                // GetInt gives 0 for a missing key, so the first increment works without a prior
                // getNumOfDataProgress call.
                cnt = PlayerPrefs.GetInt("unlock_knife");
                cnt += num;
                PlayerPrefs.SetInt("unlock_knife", cnt);
                break;
            case 1:
                cnt = PlayerPrefs.GetInt("rotary_draw");
                cnt += num;
                PlayerPrefs.SetInt("rotary_draw", cnt);
                break;
            case 2:
                cnt = PlayerPrefs.GetInt("use_three");
                cnt += num;
                PlayerPrefs.SetInt("use_three", cnt);
                break;
            case 3:
                cnt = PlayerPrefs.GetInt("open_video");
                cnt += num;
                PlayerPrefs.SetInt("open_video", cnt);
                break;
            case 4:
                cnt = PlayerPrefs.GetInt("unlock_level");
                cnt += num;
                PlayerPrefs.SetInt("unlock_level", cnt);
                break;
            case 5:
                cnt = PlayerPrefs.GetInt("cut_watermelon");
                cnt += num;
                PlayerPrefs.SetInt("cut_watermelon", cnt);
                break;
            case 6:
                cnt = PlayerPrefs.GetInt("cut_apple");
                cnt += num;
                PlayerPrefs.SetInt("cut_apple", cnt);
                break;
            case 7:
                cnt = PlayerPrefs.GetInt("cut_orange");
                cnt += num;
                PlayerPrefs.SetInt("cut_orange", cnt);
                break;
            case 8:
                cnt = PlayerPrefs.GetInt("cut_mango");
                cnt += num;
                PlayerPrefs.SetInt("cut_mango", cnt);
                break;
            case 9:
                cnt = PlayerPrefs.GetInt("cut_lemon");
                cnt += num;
                PlayerPrefs.SetInt("cut_lemon", cnt);
                break;
            case 10:
                cnt = PlayerPrefs.GetInt("cut_pineapple");
                cnt += num;
                PlayerPrefs.SetInt("cut_pineapple", cnt);
                break;
            case 11:
                cnt = PlayerPrefs.GetInt("cut_kivi");
                cnt += num;
                PlayerPrefs.SetInt("cut_kivi", cnt);
                break;
            case 12:
                // The "upgrade" value is set to num directly, so callers pass the new total, not
                // an increment.
                PlayerPrefs.SetInt("upgrade", num);
                break;
            default:
                break;
        }
    }
    // 获取当前Task的奖励索引
    public static int TaskRewardIndex(int idx)
    {
        // Each task index has its own key, for example idx 4 uses "task_reward_4". A missing key
        // is created as 0.
        string _str = "task_reward_" + idx;
        if (!PlayerPrefs.HasKey(_str))
        {
            PlayerPrefs.SetInt(_str, 0);
        }
        return PlayerPrefs.GetInt(_str);
    }
    /// <summary>
    /// Overwrites the claimed tier, so callers pass the new absolute tier.
    /// </summary>
    public static void RefreshTaskIndex(int idx, int newLv)
    {
        // Uses the same key format as TaskRewardIndex, so a value written here is what
        // TaskRewardIndex reads back.
        string _str = "task_reward_" + idx;
        PlayerPrefs.SetInt(_str, newLv);
    }
    #endregion
    #region 私有部分
    #endregion
}
