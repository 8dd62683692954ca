/*
 * Routes game analytics, ad decisions and server requests from game code to a native Android
 * statistics object, and does nothing or returns fixed defaults on other platforms. Each public
 * method checks the platform, calls IsNull so that Init lazily creates the single shared
 * IDataStatistics instance, and then forwards its arguments. Requests that expect a reply (time
 * sync, energy, config) also store the caller's delegate in a dictionary under one of the key
 * constants, and dataAnsyHandle exposes that dictionary. The string constants name event codes and
 * those callback keys, and bOpenlog only switches Debug.Log tracing on.
 */
using UnityEngine;
using System.Collections.Generic;

using velrerix.Datastatistics;
/// <summary>
/// 游戏数据统计管理 数据统计
/// </summary>
public static class DataStatisticsManager  {
    #region 数据统计类型 
    public const string INTER_SHOW = "ShowInterstitialAd_";//展示插屏
    public const string INTER_COMP = "CompletedInterstitialAd_";//观看完插屏
    public const string REWARD_SHOW = "ShowRewardAd_";//展示激励视频
    public const string REWARD_COMP = "CompletedRewardAd_";//观看完激励视频
    public const string REWARD_FAIL = "FailedRewardAd_";//激励视频观看失败
    public const string SKIPREWARD_ADS = "SkipRewardAd_";//跳过激励视频
    public const string SKIPINTER_ADS = "SkipInterstitialAd_";//跳过插屏
    public const string NSE_FILLERROR = "NSE_FILLERROR";//中台未知填充广告报错
    public const string NSE_NONET = "NSE_NONET";//中台未知无网报错
    public const string NSE_RCEPT = "NSE_RCEPT";//接收广告填充超时报错

    /// <summary>
    /// Keys under which AdCallBackDic stores reply handlers: synchronisedTime uses SYNC_TIME,
    /// getGameEnergyComplete uses GET_ENERGY and getGameDictionary uses GET_CONFIG.
    /// </summary>
    public const string SYNC_TIME = "syncTime";
    public const string GET_ENERGY = "get_energy";
    public const string GET_CONFIG = "get_config";

    public const string ALLUSER_PASSLV = "alluser_passlv";
    public const string USERACCOUNT_PASSLV = "useraccount_passlv";

    public const string CDK_MINE = "cdk_mine";
    public const string CDK_USE = "cdk_use";
    public const string CDK_ACCEPTINVI = "cdk_acceptinvi";

    public const string SAVE_FIGHTING = "save_fighting";
    public const string SAVE_CONTR = "save_contr";
    public const string RENAME = "rename";

    public const string RANK_DAY = "rank_day";
    public const string RANK_ALLUSER = "rank_alluser";
    public const string RANK_MINE = "rank_mine";
    #endregion

    /// <summary>
    /// Gates only the Debug.Log tracing in this class and has no effect on what is forwarded.
    /// </summary>
    public static bool bOpenlog = false;
    /// <summary>
    /// 数据统计对象
    /// </summary>
    private static IDataStatistics dataStatistics = null;
    /// <summary>
    /// 游戏安装到退出时间
    /// </summary>
    public static string dateQuit = string.Empty;

    //数据接收参数
    private static Dictionary<string, DataStatisticsHandle> _dataAnsyHandle = new Dictionary<string, DataStatisticsHandle>();
    /// <summary>
    /// Holds one handler per key, because AdCallBackDic overwrites an earlier handler for the same
    /// key. A second request made before the reply therefore replaces the first caller's callback.
    /// </summary>
    private static Dictionary<string, DataDelegate<bool, string>> _datadelegate = new Dictionary<string, DataDelegate<bool, string>>();
    public static Dictionary<string, DataDelegate<bool, string>> dataAnsyHandle
    {
        // Returns the live dictionary itself, not a copy, so changes made through this property
        // change what AdCallBackDic stored.
        get { return _datadelegate; }
    }

    /// <summary>
    /// 初始化数据统计类
    /// </summary>
    public static void Init()
    {
        // On any platform other than Android nothing is created, so dataStatistics stays null
        // there.
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            if (bOpenlog) Debug.Log("DataStatisticsManager init android");
            // The null check makes the instance get built at most once, so repeated calls from
            // IsNull cost only this test.
            if (dataStatistics == null)
            {
                dataStatistics = new LocalDataStatisticsAndroid();
                // The constructor has already fetched the Unity activity, and InitStatistics then
                // asks the native side to initialise and load its ad config.
                dataStatistics.InitStatistics();
            }
        }
        else if(Application.platform.Equals(RuntimePlatform.WindowsEditor))
        {
            // Other non-Android platforms fall out of the method the same way, so this early
            // return changes nothing in the result.
            return;
        }
    }

    /// <summary>
    /// 游戏里的界面事件点
    /// </summary>
    /// <param name="type">如启动 退出 返回等</param>
    public static void EventComplete(DataStatisticsType type, string _strUserName, string _level)
    {
        // Logged on every platform when bOpenlog is set, before the platform check.
        if (bOpenlog) Debug.Log(string.Format("DataStatisticsManager editor EventComplete---type:{0}--name:{1}--lv:{2}", type.ToString(), _strUserName, _level));
        // Only Android is let through: Init creates nothing in the Windows editor.
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            // On Android this creates the instance on first use, even if Init was never called
            // explicitly.
            IsNull();
            dataStatistics.EventComplete(type, _strUserName, _level);
        }
    }

    /// <summary>
    /// 是否支持当前广告类型
    /// </summary>
    /// <param name="_adsSoltName">广告名称</param>
    public static bool CanPlayAdsOfType(string _adsSoltName, int _level)
    {
        // Off Android every ad is allowed by default.
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            return dataStatistics.CanPlayAdsOfType(_adsSoltName, _level);
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 获取广告展示方式
    /// </summary>
    /// <param name="_strSoltName">广告名称</param>
    public static string[] AdsArrayWithSoltId(AdsType _type, string _strSoltName)
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            string _strAdsArray = dataStatistics.AdsArrayWithSoltId(_type, _strSoltName);
            // The native side returns one string with entries joined by '&', so "a&b&c" becomes
            // three elements. Null or empty text gives null rather than an empty array, so callers
            // must check for null.
            if (string.IsNullOrEmpty(_strAdsArray))
                return null;
            else
            {
                return _strAdsArray.Split('&');
            }
        }
        else
        {
            // There is no list off Android, which matches the empty case above.
            return null;
        }
    }

    /// <summary>
    /// 震动反馈
    /// </summary>
    /// <param name="style">震动幅度</param>
    public static void ImpactFeedBack(int style)
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            dataStatistics.ImpactFeedBack(style);
        }
    }

    /// <summary>
    /// Forwards a free-form event code and value pair; nothing happens off Android.
    /// </summary>
    public static void CustomEvent(string _strCode, string _strValue)
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            dataStatistics.CustomEvent(_strCode, _strValue);
        }
    }

    ///<summary>
    ///获取激励视频自动弹出屏蔽的间距     
    ///</summary>
    ///<result> 
    ///返回激励视频自动弹出屏蔽的间距
    /// </result>
    public static int RwdBreaksTimeCnt()
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            return dataStatistics.RwdBreaksTimeCnt();
        }
        else
        {
            // Off Android the gap is a fixed 3, whereas the Android implementation falls back to
            // 180 when its Java object is missing.
            return 3;
        }
    }

    /// <summary>
    /// 广告 打点
    /// </summary>
    /// <param name="_strType">广告类型，插屏输入"inter" 激励视频输入"reward"</param>
    /// <param name="_strSoltId">广告Id</param>
    /// <param name="_strSoltName">广告名称</param>
    /// <param name="_level">玩家等级</param>
    public static void AdsEvent(string _strType, string _strSoltId, string _strSoltName, string _level)
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            // The Android implementation passes the slot name before the slot id to Java, so keep
            // the argument order declared here.
            dataStatistics.AdsEvent(_strType, _strSoltId, _strSoltName, _level);
        }
    }

    /// <summary>
    /// 广告展示完成
    /// </summary>
    /// <param name="_adsType">广告类型</param>
    /// <param name="_strSoltId">广告Id</param>
    /// <param name="_strSoltName">广告名称</param>
    public static void AdsShowComplete(AdsType _adsType, string _strSoltId, string _strSoltName, string _strPlatform)
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            dataStatistics.AdsShowComplete(_adsType, _strSoltId, _strSoltName, _strPlatform);
        }
    }

    /// <summary>
    /// 错误日志
    /// </summary>
    /// <param name="adType">广告类型</param>
    /// <param name="platform">平台</param>
    /// <param name="errorCode">错误码</param>
    /// <param name="errorMsg">错误信息</param>
    public static void ErrorLog(string soltId,string adType, string platform, string errorCode, string errorMsg)
    {
        // Only type, platform and code are traced; soltId and errorMsg are forwarded but not
        // logged.
        if (bOpenlog) Debug.Log(string.Format("DataStatisticsManager editor ErrorLog---type:{0}--name:{1}--code:{2}",adType,platform, errorCode));
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            IsNull();
            dataStatistics.ErrorLog(soltId,adType, platform, errorCode,errorMsg);
        }
    }

    /// <summary>
    /// Returns nothing and checks nothing itself: it calls Init on Android or the Windows editor,
    /// and Init builds an instance only on Android.
    /// </summary>
    private static void IsNull()
    {
        if (Application.platform.Equals(RuntimePlatform.Android) || Application.platform.Equals(RuntimePlatform.WindowsEditor))
        {
            Init();
        }
    }

    public static void synchronisedTime(DataDelegate<bool, string> handle)
    {
        if (bOpenlog) Debug.Log("Unity log synchronisedTime");
        IsNull();
        // Off Android dataStatistics is null, so no request is sent and the handle is not stored.
        if (dataStatistics != null)
        {
            if (bOpenlog) Debug.Log("Unity log synchronisedTime1");
            dataStatistics.synchronisedTime();
            // The handle is stored after the native request is issued and replaces any earlier
            // SYNC_TIME handler.
            AdCallBackDic(SYNC_TIME, handle);
        }
    }
    /// <summary>
    /// Start and end times pass through unchanged as long values, and nothing is computed here.
    /// </summary>
    public static void levelEvent(string level, long levelStartTime, long levelEndTime, string passStatus)
    {
        IsNull();
        if (dataStatistics != null) dataStatistics.levelEvent(level, levelStartTime, levelEndTime, passStatus);
    }

    /// <summary>
    /// Insert or replace by key, with the same effect as assigning _datadelegate[key] = value, so a
    /// duplicate key never throws.
    /// </summary>
    private static void AdCallBackDic(string key, DataDelegate<bool, string> value)
    {
        if (_datadelegate.ContainsKey(key)) _datadelegate[key] = value;
        else _datadelegate.Add(key, value);
    }

    /// <summary>
    /// Follows the same pattern as synchronisedTime, keyed by GET_ENERGY.
    /// </summary>
    public static void getGameEnergyComplete(DataDelegate<bool, string> handle)
    {
        if (bOpenlog) Debug.Log("Unity log getGameEnergyComplete");
        IsNull();
        if (dataStatistics != null)
        {
            if (bOpenlog) Debug.Log("Unity log getGameEnergyComplete1");
            dataStatistics.getGameEnergyComplete();
            AdCallBackDic(GET_ENERGY, handle);
        }
    }
    /// <summary>
    /// Follows the same pattern as synchronisedTime, keyed by GET_CONFIG.
    /// </summary>
    public static void getGameDictionary(DataDelegate<bool, string> handle)
    {
        if (bOpenlog) Debug.Log("Unity log getGameDictionary");
        IsNull();
        if (dataStatistics != null)
        {
            if (bOpenlog) Debug.Log("Unity log getGameDictionary1");
            dataStatistics.getGameDictionary();
            AdCallBackDic(GET_CONFIG, handle);
        }
    }

    private static bool isPlatform()
    {
        if (Application.platform.Equals(RuntimePlatform.Android) || Application.platform.Equals(RuntimePlatform.WindowsEditor))
        {
            return true;
        }
        else return false;
    }
}
