/*
 * Declares the contract that DataStatisticsManager forwards to, with one method per forwarded
 * manager call; LocalDataStatisticsAndroid implements it on Android.
 */
namespace velrerix.Datastatistics
{
    /// <summary>
    /// A callback pair that receives either the reply text or the error text.
    /// </summary>
    public interface DataStatisticsHandle
    {
        void Success(string value);
        void Fail(string error);
    }

    /// <summary>
    /// 本地数据统计接口
    /// </summary>
    interface IDataStatistics
    {
        /// <summary>
        /// 初始化
        /// </summary>
        void InitStatistics();

        /// <summary>
        /// 游戏内事件处理
        /// </summary>
        void EventComplete(DataStatisticsType type, string _strUserName, string _level);
        /// <summary>
        /// 打点
        /// </summary>
        void AdsEvent(string type, string _strSoltId, string _strSoltName, string _level);
        /// <summary>
        /// 广告播放完成
        /// </summary>
        void AdsShowComplete(AdsType adsType, string _strSoltId, string _strSoltName, string _strPlatform);
        /// <summary>
        /// 检查广告是否可以播放
        /// </summary>
        bool CanPlayAdsOfType(string _adsSoltId, int _level);
        /// <summary>
        /// Returns entries joined by '&amp;'. DataStatisticsManager splits the string and treats
        /// null or empty text as no entries.
        /// </summary>
        string AdsArrayWithSoltId(AdsType _type, string _strSoltName);

        /// <summary>
        /// Returns the reward-break interval as an int, and each implementation picks its own
        /// fallback value.
        /// </summary>
        int RwdBreaksTimeCnt();

        void ImpactFeedBack(int style);

        void CustomEvent(string _strCode,string _strValue);

        void synchronisedTime();
        void getGameEnergyComplete();
        void getGameDictionary();
        void levelEvent(string level, long levelStartTime, long levelEndTime, string passStatus);

        void ErrorLog(string id,string type, string name, string code, string info);
    }


}
