/*
 * Implements the statistics contract by calling methods by name on the current Unity Android
 * activity through AndroidJavaObject. The constructor fetches the activity once. If that handle is
 * null, a method refetches it instead of making its call, so the request is dropped and a fixed
 * default is returned (false, 180 or an empty string). The Java method names and argument orders
 * written here must match the native activity.
 */
using UnityEngine;
using velrerix.Datastatistics;

namespace velrerix.Datastatistics
{
    /// <summary>
    /// Android
    /// </summary>
    class LocalDataStatisticsAndroid : IDataStatistics
    {
        // 方法调用安卓对象
        private AndroidJavaObject m_androidObj = null;

        /// <summary>
        /// Native ad-type names sent to getAdArray: Inter maps to ad_inter, and both Video and
        /// Reward map to ad_rwd.
        /// </summary>
        private const string ad_inter = "interstitial";
        private const string ad_rwd = "stimulate";

        public LocalDataStatisticsAndroid()
        {
            InitSdk();
        }

        /// <summary>
        /// 插屏或激励视频广告成功或失败事件打点
        /// </summary>
        /// <param name="type">插屏广告或激励视频</param>
        /// <param name="_adsSoltid">广告Id</param>
        /// <param name="_adsName">广告名称</param>
        /// <param name="_level">玩家等级</param>
        public void AdsEvent(string type, string _adsSoltid, string _adsName, string _level)
        {
            // Java receives the name before the slot id, the reverse of this method's parameter
            // order.
            if (m_androidObj != null)
                m_androidObj.Call("statAdEvent", type, _adsName, _adsSoltid, _level);
            else InitSdk();
        }

        /// <summary>
        /// 广告展示完成打点
        /// </summary>
        public void AdsShowComplete(AdsType adsType, string _strSoltId, string _strSoltName, string _strPlatform)
        {
            // The AdsType is sent as its integer value: Inter 0, Video 1, Reward 2.
            if (m_androidObj != null)
                m_androidObj.Call("rewardAdSuccess", (int)adsType, _strSoltId, _strSoltName, _strPlatform);
            else InitSdk();
        }

        /// <summary>
        /// 能否显示插屏广告
        /// </summary>
        public bool CanPlayAdsOfType(string _adsSoltId, int _level)
        {
            // Defaults to false, so a missing activity handle blocks the ad instead of allowing
            // it.
            bool _bCanPlay = false;
            if (m_androidObj != null)
                _bCanPlay = m_androidObj.Call<bool>("isPlayInterSititial", _adsSoltId, _level);
            else InitSdk();

            return _bCanPlay;
        }

        /// <summary>
        /// 初始化 数据统计
        /// </summary>
        public void InitStatistics()
        {
            // initSdk is called before the config request, in that order; if the handle is
            // missing, neither call is made.
            if (m_androidObj != null)
            {
                m_androidObj.Call("initSdk");
                m_androidObj.Call("getAdConfigByGameIdAndChannelId", "YOUR_GAME_ID");
            }
            else InitSdk();
        }

        /// <summary>
        /// 获取自动弹出激励视频屏蔽插屏广告的间隔时间
        /// </summary>
        public int RwdBreaksTimeCnt()
        {
            // This value of 180 is what callers get when no activity handle exists.
            int _iRwdBreaksTimeCnt = 180;
            if (m_androidObj != null)
                _iRwdBreaksTimeCnt = m_androidObj.Call<int>("getADShowRewordADNOInterstitialTime");
            else InitSdk();

            return _iRwdBreaksTimeCnt;
        }

        /// <summary>
        /// 事件完成打点
        /// </summary>
        public void EventComplete(DataStatisticsType type, string _strUserName, string _level)
        {
            if (m_androidObj != null)
            {
                // The type is sent as the text of its number, so DataStatisticsType.Level becomes
                // "4". It is followed by the shared DataStatisticsManager.dateQuit.
                m_androidObj.Call("statUserInfo", ((int)type).ToString(), _strUserName, _level, DataStatisticsManager.dateQuit);
            }
            else InitSdk();
        }

        /// <summary>
        /// 获取广告展示方式
        /// </summary>
        /// <param name="_strSoltName">广告名称</param>
        public string AdsArrayWithSoltId(AdsType _type, string _strSoltName)
        {
            // For example, AdsType.Reward sends "stimulate" and AdsType.Inter sends
            // "interstitial".
            string _strAdsType = _type.Equals(AdsType.Inter) ? ad_inter : ad_rwd;
            // Stays empty without a handle, and DataStatisticsManager turns that into null.
            string _strAdsArray = string.Empty;
            if (m_androidObj != null)
            {
                _strAdsArray = m_androidObj.Call<string>("getAdArray", _strAdsType, _strSoltName);
            }
            else
            {
                InitSdk();
            }
            return _strAdsArray;
        }

        /// <summary>
        /// 震动反馈
        /// </summary>
        /// <param name="style">震动幅度</param>
        public void ImpactFeedBack(int style)
        {
        }

        public void CustomEvent(string _strCode, string _strValue)
        {
            if (m_androidObj != null)
            {
                m_androidObj.Call("customEvent", _strCode, _strValue);
            }
            else InitSdk();
        }

        public void synchronisedTime()
        {
            if (m_androidObj != null) m_androidObj.Call("synchronisedTime");
            else InitSdk();
        }
        public void getGameEnergyComplete()
        {
            if (m_androidObj != null) m_androidObj.Call("getGameEnergyComplete");
            else InitSdk();
        }
        public void getGameDictionary()
        {
            if (m_androidObj != null) m_androidObj.Call("getGameDictionary");
            else InitSdk();
        }
        public void levelEvent(string level, long levelStartTime, long levelEndTime, string passStatus)
        {
            if (m_androidObj != null) m_androidObj.Call("levelEvent", level, levelStartTime, levelEndTime, passStatus);
            else InitSdk();
        }

        public void ErrorLog(string id, string type, string name, string code, string info)
        {
            if (m_androidObj != null) m_androidObj.Call("SendErrorLog", id, type, name, code, info);
            else InitSdk();
        }


        /// <summary>
        /// 初始化 Android
        /// </summary>
        private void InitSdk()
        {
            // Looks up UnityPlayer.currentActivity, and each call replaces m_androidObj with a
            // fresh reference.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
