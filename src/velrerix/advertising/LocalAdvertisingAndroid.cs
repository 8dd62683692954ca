/*
 * Drives ad caching, display and status requests by calling named methods on the current Unity
 * Android activity, which is fetched once in the constructor. No method here checks that handle
 * for null before using it. Each call writes a log line first when AdsManager.bOpenlog is on.
 */
using UnityEngine;

namespace velrerix.advertising
{
    class LocalAdvertisingAndroid : ILocalAdvertising
    {
        /// <summary>
        /// 方法调用安卓对象
        /// </summary>
        private AndroidJavaObject m_androidObj = null;

        public LocalAdvertisingAndroid()
        {
            InitSdk();
        }

        /// <summary>
        /// 初始化广告系统
        /// </summary>
        public void InitAds()
        {
        }

        /// <summary>
        /// 判断是否有缓存广告
        /// </summary>
        /// <param name="_strSoltId">广告id</param>
        public bool bHaveCache(string channel, string adType, string _strSoltId)
        {
            if (AdsManager.bOpenlog) Debug.Log("nine log call IsReady" );

            // Java receives channel, slot id, then ad type, which differs from this method's
            // parameter order.
            return m_androidObj.Call<bool>("IsReady", channel, _strSoltId, adType);
        }

        /// <summary>
        /// 缓存广告
        /// </summary>
        /// <param name="_strSoltId">广告Id</param>
        public void CachesAds(string channel, string adsType, string _strSoltId, string _soltName)
        {
            if (AdsManager.bOpenlog) Debug.Log("nine log call adLoad");
            // adLoad takes the slot name before the slot id.
            m_androidObj.Call("adLoad", channel, adsType, _soltName, _strSoltId);
        }

        /// <summary>
        /// 展示广告
        /// </summary>
        /// <param name="_strSoltId">广告Id</param>
        public void DisplayAds(string channel, string adsType, string _strSoltId, string _soltName, int _iUserLv)
        {
            if (AdsManager.bOpenlog) Debug.Log("nine log call adShow" );
            // Uses the same argument order as adLoad: channel, type, slot name, slot id.
            m_androidObj.Call("adShow", channel, adsType, _soltName, _strSoltId);
        }

        /// <summary>
        /// 通知安卓仙段发送广告消息给unity管理类
        /// </summary>
        public void SendMessage(string strSoltId)
        {
            if (AdsManager.bOpenlog) Debug.Log("nine log call SendMessage:"+ strSoltId);
            m_androidObj.Call("SendStatusOf", strSoltId);
        }

        /// <summary>
        /// 初始化 Android
        /// </summary>
        private void InitSdk()
        {
            // Sets m_androidObj from UnityPlayer.currentActivity; in this class it is called only
            // from the constructor.
            if (AdsManager.bOpenlog) Debug.Log("nine log call init");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
