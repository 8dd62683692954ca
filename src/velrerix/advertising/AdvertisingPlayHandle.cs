namespace velrerix.advertising
{
    /// <summary>
    /// 广告展示回调接口
    /// </summary>
    public interface AdvertisingPlayHandle
    {
        /// <summary>
        /// 开始展示
        /// </summary>
        void StartShow(AdvertisingInfo advertisingInfo);

        /// <summary>
        /// 展示完成
        /// </summary>
        void ShowComplete(AdvertisingInfo advertisingInfo);

        /// <summary>
        /// 展示失败
        /// </summary>
        void ShowFail(AdvertisingInfo advertisingInfo);

        /// <summary>
        /// 关闭
        /// </summary>
        void Close(AdvertisingInfo advertisingInfo);

        /// <summary>
        /// 点击事件
        /// </summary>
        void Click(AdvertisingInfo advertisingInfo);

        /// <summary>
        /// 跳过事件
        /// </summary>
        void Skip(AdvertisingInfo advertisingInfo);
    }
}
