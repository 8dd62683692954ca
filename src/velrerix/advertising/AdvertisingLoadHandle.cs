namespace velrerix.advertising
{
    /// <summary>
    /// 广告加载回调接口
    /// </summary>
    public interface AdvertisingLoadHandle
    {
        /// <summary>
        /// 开始加载
        /// </summary>
        void StartLoad(AdvertisingInfo advertisingInfo);

        /// <summary>
        /// 加载成功
        /// </summary> 
        void LoadComplete(AdvertisingInfo advertisingInfo);

        /// <summary>
        /// 加载失败
        /// </summary>
        void LoadFail(AdvertisingInfo advertisingInfo);
    }
}
