/*
 * Holds global constants and time helpers that convert between DateTime and whole seconds. The
 * seconds count from the Unix epoch as converted by TimeZone.CurrentTimeZone.ToLocalTime.
 */
using System;
using UnityEngine;

public class GlobalConst
{
    public static int ScreenW = 750;
    public static int ScreenH = 1334;

    public const string App_id = "com.zaltabex.fruitmaster";
    public static int rewardTimeInterval = 6;
    public static int rewardBaseCountOnLine = 1;
    public static int rewardBaseCountOutLine = 20;
    
    public static DateTime ConvertLongToDateTime(long timeStamp)
    {
        DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by ten million, the tick count: 60 becomes
        // 600000000 ticks, one minute. A timestamp that grows too long to parse as long throws.
        return time.Add(new TimeSpan(long.Parse(timeStamp.ToString() + "0000000")));
    }

    public static int ConvertDateTimeToInt(System.DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // The cast to int truncates fractional seconds.
        return (int)(time - startTime).TotalSeconds;
    }

    public static int GetCurDayTime()
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

        // Returns the start of today in seconds from the same start point, less a fixed 28800
        // seconds.
        return (int)(TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(System.DateTime.Now.Year,
            System.DateTime.Now.Month, System.DateTime.Now.Day))- startTime).TotalSeconds - 28800;
    }
    


    public static int GetCurTime()
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(System.DateTime.Now - startTime).TotalSeconds;
    }
    

    public static string GetIPStr()
    {
            return "";
    }

    public int[] levelNeedCount = new int[] { 5, 10, 15 };
}
