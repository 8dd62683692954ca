/*
 * Gives the names of the screens as read-only string properties, grouped into views and windows,
 * so every caller uses the same spelling. Each getter returns a fixed literal, so a renamed screen
 * only needs changing here.
 */
using UnityEngine;

public static class UIUtil
{
    // View
    public static string Main
    {
        get
        {
            return "MainUI";
        }
    }
    public static string Fighting
    {
        get
        {
            return "FightingUI";
        }
    }
    // Window
        public static string Setting
    {
        get
        {
            return "SettingWindow";
        }
    }

    public static string Achieve
    {
        get
        {
            return "AchieveWindow";
        }
    }
    public static string Sign
    {
        get
        {
            return "SignWindow";
        }
    }
    public static string Win
    {
        get
        {
            return "WinWindow";
        }
    }
    public static string Failed
    {
        get
        {
            return "FailedWindow";
        }
    }
    /// <summary>
    /// In this group, only this name and the one for Lucky do not end in Window.
    /// </summary>
    public static string Equip
    {
        get
        {
            return "EquipScreen";
        }
    }
    public static string Lucky
    {
        get
        {
            return "LuckySpin";
        }
    }
    /// <summary>
    /// The property name is shorter than the screen name it returns, so look up screens by the
    /// returned string.
    /// </summary>
    public static string Three
    {
        get
        {
            return "ThreeKnifeGetWindow";
        }
    }
    public static string UnLock
    {
        get
        {
            return "UnLockLevelWindow";
        }
    }
    public static string Reward
    {
        get
        {
            return "GetRewardWindow";
        }
    }
}
