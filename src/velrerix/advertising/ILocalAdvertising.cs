namespace velrerix.advertising
{
    /// <summary>
    /// 本地广告处理接口
    /// </summary>
    interface ILocalAdvertising
    {
        /// <summary>
        /// 初始化
        /// </summary>
        void InitAds();

        /// <summary>
        /// 判断是否有缓存
        /// </summary>
        bool bHaveCache(string channel, string adsType, string _strSoltId);

        /// <summary>
        /// 缓存广告
        /// </summary>
        void CachesAds(string channel, string adsType, string _strSoltId, string _soltName);

        /// <summary>
        /// 显示广告
        /// </summary>
        void DisplayAds(string channel, string adsType, string _strSoltId, string _soltName, int _iUserLv);

        /// <summary>
        /// 发送消息到对应的solt
        /// </summary>
        void SendMessage(string strSoltId);

    }
}
