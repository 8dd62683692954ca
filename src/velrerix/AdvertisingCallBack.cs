/*
 * Default load and show handle: load, click and close are empty virtual hooks, while the show
 * callbacks send statistics through DataStatisticsManager. The show callbacks take the ad id,
 * name, platform, level and type from AdsManager.adsInfo, not from the info they receive, so they
 * describe the ad that DisplayAds set up last. adsInfo must be non-null before any show callback
 * runs; DisplayAds sets it before it calls StartShow or ShowFail. Subclasses that override a show
 * callback without calling base drop its statistics.
 */
using UnityEngine;

/// <summary>
/// Advertising call back.
/// </summary>
public class AdvertisingCallBack : velrerix.advertising.AdvertisingLoadHandle, velrerix.advertising.AdvertisingPlayHandle
{

    /// <summary>
    /// 点击广告回调
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void Click (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{

	}
    /// <summary>
    /// 关闭广告
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void Close (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{

	}
    /// <summary>
    /// 加载广告完成回调
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void LoadComplete (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{

	}
    /// <summary>
    /// 加载广告失败回调
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>

    public virtual void LoadFail (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{

	}
    /// <summary>
    /// 播放广告完成回调
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void ShowComplete (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{
		// Only reward ads log AdsShowComplete here; interstitials log it in StartShow, so each ad
		// type records its completion once.
		AdsType type = (AdsType)AdsManager.adsInfo.adType;
		if(AdsManager.bOpenlog)
			Debug.Log("ninelog ShowComplete:"+JsonUtility.ToJson(advertisingInfo));

		if (type.Equals (AdsType.Reward)) {
			if(AdsManager.bOpenlog)
			{
				Debug.Log(string.Format("ninelog ShowComplete info is name:{0}  id:{1}  plat:{2}",AdsManager.adsInfo.adName,AdsManager.adsInfo.adId,AdsManager.adsInfo.platform));
			}
			DataStatisticsManager.AdsShowComplete (type, AdsManager.adsInfo.adId, AdsManager.adsInfo.adName,AdsManager.adsInfo.platform);
			// Event names are a base constant with the platform appended, for example REWARD_COMP
			// followed by adsInfo.platform.
			DataStatisticsManager.AdsEvent (DataStatisticsManager.REWARD_COMP + AdsManager.adsInfo.platform,AdsManager.adsInfo.adId,AdsManager.adsInfo.adName,AdsManager.adsInfo.userLv.ToString ());
		} else {
			DataStatisticsManager.AdsEvent (DataStatisticsManager.INTER_COMP + AdsManager.adsInfo.platform,AdsManager.adsInfo.adId,AdsManager.adsInfo.adName,AdsManager.adsInfo.userLv.ToString ());
		}
	}
    /// <summary>
    /// 播放失败回调
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void ShowFail (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{
		if(AdsManager.bOpenlog)
			Debug.Log("ninelog ShowFail:"+JsonUtility.ToJson(advertisingInfo));
			// Only reward failures are counted, and the "no ads" error from DisplayAds's local
			// fail branch is left out.
			if(((AdsType)AdsManager.adsInfo.adType).Equals(AdsType.Reward)&& !advertisingInfo.error.Equals("no ads"))
				DataStatisticsManager.AdsEvent (DataStatisticsManager.REWARD_FAIL + AdsManager.adsInfo.platform,AdsManager.adsInfo.adId,AdsManager.adsInfo.adName,AdsManager.adsInfo.userLv.ToString ());
	}
    /// <summary>
    /// 跳过广告
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void Skip (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{
		if(AdsManager.bOpenlog)Debug.Log("ninelog Skip:"+JsonUtility.ToJson(advertisingInfo));

		// Any type other than Inter is logged as a reward skip.
		if(((AdsType)AdsManager.adsInfo.adType).Equals(AdsType.Inter))
			DataStatisticsManager.AdsEvent (DataStatisticsManager.SKIPINTER_ADS + AdsManager.adsInfo.platform,AdsManager.adsInfo.adId,AdsManager.adsInfo.adName,AdsManager.adsInfo.userLv.ToString ());
		else
			DataStatisticsManager.AdsEvent (DataStatisticsManager.SKIPREWARD_ADS + AdsManager.adsInfo.platform,AdsManager.adsInfo.adId,AdsManager.adsInfo.adName,AdsManager.adsInfo.userLv.ToString ());
	}

    /// <summary>
    /// 开始加载广告回调
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void StartLoad (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{

	}
    /// <summary>
    /// 开始播放广告回调
    /// </summary>
    /// <param name="advertisingInfo">Advertising info.</param>
    public virtual void StartShow (velrerix.advertising.AdvertisingInfo advertisingInfo)
	{
		if(AdsManager.bOpenlog)Debug.Log("ninelog StartShow:"+JsonUtility.ToJson(advertisingInfo));
		AdsType type = (AdsType)AdsManager.adsInfo.adType;
		//插屏和激励的开始播放是区分的
		if (type.Equals (AdsType.Reward)) {
			// DisplayAds calls StartShow with an empty error, so on that path the events always
			// fire.
			if(!advertisingInfo.error.Equals("no ads"))
				DataStatisticsManager.AdsEvent (DataStatisticsManager.REWARD_SHOW + AdsManager.adsInfo.platform,AdsManager.adsInfo.adId,AdsManager.adsInfo.adName,AdsManager.adsInfo.userLv.ToString ());
		} else {
			if(!advertisingInfo.error.Equals("no ads"))
			{
				// For interstitials, the start of the show is also recorded as its completion.
				DataStatisticsManager.AdsShowComplete (type, AdsManager.adsInfo.adId, AdsManager.adsInfo.adName,AdsManager.adsInfo.platform);
				DataStatisticsManager.AdsEvent (DataStatisticsManager.INTER_SHOW + AdsManager.adsInfo.platform,AdsManager.adsInfo.adId,AdsManager.adsInfo.adName,AdsManager.adsInfo.userLv.ToString ());
			}
		}
	}
}
