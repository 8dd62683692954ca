/*
 * Routes the game's ad requests to a native ad bridge and picks, from a per-slot strategy list,
 * the first entry that already has a cached ad. HaveCaches, DisplayAds and CacheAds first call
 * IsNullInstance, which runs Init while no bridge exists, and then act only on Android or iPhone;
 * elsewhere they do nothing or return false. A slot's strategy list comes from
 * DataStatisticsManager.AdsArrayWithSoltId as strings that strToArray_Android or strToArray parse
 * into a platform and a code. Entries are tried in order, and entries that are not ready are
 * queued for loading. Load and show handles are stored per slot name for native callbacks, and
 * adsInfo holds the ad being shown for AdvertisingCallBack.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using velrerix.advertising;


/// <summary>
/// 广告相关返回结果
/// </summary>
public class ShowAdResult
{
	public bool isReady = false;
	public string strSoltName = "";
	public string error="";
	public string soltId ="";
	public string platName ="";
}

/// <summary>
/// 广告管理类
/// </summary>
public static class AdsManager
{
	/// <summary>
	/// Set by DisplayAds just before a show is attempted and read by AdvertisingCallBack's show
	/// callbacks; null until the first show reaches that point, and replaced by each later one.
	/// </summary>
	public static PlayAdsInfo adsInfo = null;
	/// <summary>
	/// Bridge to the native ad layer; only Init assigns it and only on Android, so IsNullInstance
	/// keeps calling Init while it stays null.
	/// </summary>
	private static ILocalAdvertising localAdvertising = null;
	
	/// <summary>
	/// 是否开启debug开关
	/// </summary>
	public static bool bOpenlog = false;

	/// <summary>
	/// Load handles keyed by slot name; CacheAds replaces any earlier handle for the same slot, and
	/// AdvertisingHandleManager.AdvertisingLoad finds the handle by the name sent back from the
	/// native side.
	/// </summary>
	public static Dictionary<string,AdvertisingLoadHandle> dicLoadHandle = new Dictionary<string, AdvertisingLoadHandle>();

	/// <summary>
	/// Show handles keyed by slot name, filled by DisplayAds and read by
	/// AdvertisingHandleManager.AdvertisingShow; one handle per slot, and the last registration
	/// wins.
	/// </summary>
	public static Dictionary<string,AdvertisingPlayHandle> dicShowHandle = new Dictionary<string, AdvertisingPlayHandle>();
	/// <summary>
	/// 激励获取成功之后需要的数据
	/// </summary>
	public class PlayAdsInfo
	{
		public int userLv;
		public string platform;
		public string adName;
		public string adId;
		public int adType;
	}
	/// <summary>
	/// 广告平台 插屏 激励取名规则
	/// </summary>
	private const string ad_inter = "interstitial";
	/// <summary>
	/// getAdsType passes one of these two strings to the native layer as the ad type: ad_inter for
	/// AdsType.Inter, ad_rwd for every other type.
	/// </summary>
	private const string ad_rwd ="stimulate";
	/// <summary>
	/// 广告模块初始化
	/// 区分平台
	/// </summary>
	public static void Init()
	{
		// Only Android creates and initialises a bridge; on iPhone localAdvertising stays null.
		if (Application.platform.Equals (RuntimePlatform.Android)) {
			if (bOpenlog)
				Debug.Log ("AdsManager init android");
				localAdvertising = new LocalAdvertisingAndroid ();
				localAdvertising.InitAds();
		} else if (Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {

		}
		if(null == AdvertisingHandleManager.I)
		{
		}
	}
	
	/// <summary>
	/// 首次
	/// 判断广告平台是否为空
	/// </summary>
	private static void IsNullInstance()
	{
		// Init runs only while no bridge exists, so a successful Android init happens once per
		// process.
		if (Application.platform.Equals (RuntimePlatform.Android) || Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
			if (localAdvertising == null)
				Init ();
		}
	}

	/// <summary>
	/// 播放广告接口
	/// </summary>
	/// <param name="_adsType">广告类型</param>
	/// <param name="_channel">广告平台</param>
	/// <param name="_soltId">平台Code</param>
	/// <param name="_adName">广告位</param>
	private static void AdShow(AdsType _adsType,string _channel,string _soltId, string _adName,int _iUserLv)
	{

		IsNullInstance ();
		if (Application.platform.Equals (RuntimePlatform.IPhonePlayer) || Application.platform.Equals (RuntimePlatform.Android)) {
			// Sends the platform and code straight to the bridge without any readiness check.
			localAdvertising.DisplayAds (_channel, getAdsType (_adsType), _soltId, _adName, _iUserLv);
		}
	}
	/// <summary>
	/// Returns true as soon as any strategy entry for the slot has a cached ad, in list order.
	/// Callers must already know the list is non-null, as DisplayAds does, because strArray.Length
	/// is read without a check.
	/// </summary>
	private static bool bCaches(AdsType adsType,string soltName)
	{
		IsNullInstance ();
		
		if (Application.platform.Equals (RuntimePlatform.Android) || Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
			
			string[] strArray = DataStatisticsManager.AdsArrayWithSoltId (adsType, soltName);
			bool bresult = false;
			for(int i =0;i<strArray.Length;i++)
			{
				// Android and iPhone encode entries differently, so each entry goes through its
				// own parser before the readiness check.
				if (Application.platform.Equals (RuntimePlatform.Android)) {
					AdsArray ad = strToArray_Android(strArray[i]);
					if(bOpenlog)
					Debug.Log("_jsontest adsArray :"+ad.platform+"&"+ad.realid);
					if(IsReadyPlayAds(adsType,ad.platform,ad.realid,soltName))
					{
						bresult = true;
						break;
					}
				}else if (Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
					AdsArray ad = strToArray(strArray[i]);
					if(IsReadyPlayAds(adsType,ad.platform,ad.realid,soltName))
					{
						bresult = true;
						break;
					}
				}
			}
			return bresult;
		}
		else
		{
			return false;
		}
	}
	/// <summary>
	/// 判断广告是否有缓存
	/// </summary>
	/// <returns><c>true</c>, if caches was haved, <c>false</c> otherwise.</returns>
	/// <param name="adsType">Ads type.</param>
	/// <param name="soltName">Solt name.</param>
	/// <param name="level">Level.</param>
	public static bool HaveCaches(AdsType adsType,string soltName,int level)
	{
		IsNullInstance ();
		
		if (Application.platform.Equals (RuntimePlatform.Android) || Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
			
			string[] strArray = DataStatisticsManager.AdsArrayWithSoltId (adsType, soltName);
			bool bresult = false;
			// A null strategy list means the slot has nothing configured, so the result stays
			// false.
			if(strArray == null)
			{
				if(bOpenlog)Debug.Log("ninegamelog 策略组为空");
			}
			else
			{
				for(int i =0;i<strArray.Length;i++)
				{
					if (Application.platform.Equals (RuntimePlatform.Android)) {
						AdsArray ad = strToArray_Android(strArray[i]);
						if(bOpenlog)
							Debug.Log("_jsontest adsArray :"+ad.platform+"&"+ad.realid);
						if(IsReadyPlayAds(adsType,ad.platform,ad.realid,soltName))
						{
							bresult = true;
							break;
						}
					}else if (Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
						AdsArray ad = strToArray(strArray[i]);
						if(IsReadyPlayAds(adsType,ad.platform,ad.realid,soltName))
						{
							bresult = true;
							break;
						}
					}
				}
			}
			return bresult;
		}
		else
			return false;
	}

	/// <summary>
	/// 播放广告
	/// </summary>
	/// <param name="_adsType">广告类型</param>
	/// <param name="_strSoltName">调用点</param>
	/// <param name="_iUserLv">用户等级</param>
	/// <param name="advertisingPlayHandle">回调</param>
	public static void DisplayAds(AdsType _adsType,string _strSoltName,int _iUserLv,AdvertisingPlayHandle advertisingPlayHandle,Action<DisplayEnum,string> disPlayAction)
	{
		IsNullInstance();
		
		if (Application.platform.Equals (RuntimePlatform.IPhonePlayer) || Application.platform.Equals (RuntimePlatform.Android)) {
			if(bOpenlog)
				Debug.Log("nine log displayads");

			// Registered before any check, so native show callbacks for this slot reach the newest
			// handle even when this call does not show.
			if(dicShowHandle.ContainsKey(_strSoltName))
				dicShowHandle[_strSoltName] = advertisingPlayHandle;
			else
				dicShowHandle.Add(_strSoltName,advertisingPlayHandle);

			string realid =string.Empty;
			string plat = string.Empty;
			if(bOpenlog)
			Debug.Log("nine log get array");
			HighShowPlat hsp =null;
			// Besides choosing an entry, getShowAdsName starts loads for the entries it skips, so
			// a DisplayAds call that ends in NoFill still warms the cache.
			string name = getShowAdsName(_adsType,_strSoltName,_iUserLv,out realid,out plat,out hsp);

			string[] strArray = DataStatisticsManager.AdsArrayWithSoltId (_adsType, _strSoltName);
			if(strArray == null)
			{
				disPlayAction (DisplayEnum.NotShow,name);
				// realid is empty here because getShowAdsName found no list.
				DataStatisticsManager.ErrorLog(realid,getAdsType(_adsType),_strSoltName,DataStatisticsManager.NSE_RCEPT,"Strategy to intercept");
			}else
			{

				AdvertisingInfo info;
				if(Application.internetReachability.Equals(NetworkReachability.NotReachable))
				{
					disPlayAction (DisplayEnum.NotNet,name);
					DataStatisticsManager.ErrorLog(realid,getAdsType(_adsType),_strSoltName,DataStatisticsManager.NSE_NONET,"no net");
				}else
				{
					// Readiness is queried again here, separately from the pick made by
					// getShowAdsName.
					if(!bCaches(_adsType,_strSoltName))
					{
						disPlayAction (DisplayEnum.NoFill,name);
						DataStatisticsManager.ErrorLog(realid,getAdsType(_adsType),_strSoltName,DataStatisticsManager.NSE_FILLERROR,"no fill");
					}else 
					{
					if(bOpenlog)Debug.Log("nine log name bCaches:" + bCaches(_adsType,_strSoltName));
					if(bOpenlog)Debug.Log("nine log name:" + name);
					info = new AdvertisingInfo();
					info.id = realid;
					info.name = _strSoltName;
					info.error = string.Empty;

					
						// adsInfo must be filled before StartShow or ShowFail, because
						// AdvertisingCallBack reads the ad type, id, name, platform and level from
						// it rather than from info.
						adsInfo = new PlayAdsInfo();
						adsInfo.adId = realid;
						adsInfo.adName = _strSoltName;
						adsInfo.adType = (int)_adsType;
						adsInfo.platform = plat;
						adsInfo.userLv = _iUserLv;
						// name and plat are both the chosen entry's platform, so all three are
						// empty together unless an entry parsed with a missing platform or code.
						if(!string.IsNullOrEmpty(name) && (!string.IsNullOrEmpty(realid)) && !string.IsNullOrEmpty(plat))
						{
						// StartShow fires before the native display call, so its start statistics
						// are recorded even if the native show later fails.
						advertisingPlayHandle.StartShow(info);
						localAdvertising.DisplayAds(plat,getAdsType(_adsType), realid,_strSoltName,_iUserLv);
							disPlayAction (DisplayEnum.Success,name);
						}else
						{
							// The error text "no ads" is what AdvertisingCallBack checks to leave
							// this local failure out of its reward-failure and start statistics.
							info.error = "no ads";
							advertisingPlayHandle.ShowFail(info);
							disPlayAction (DisplayEnum.NotShow,name);
							DataStatisticsManager.ErrorLog(realid,getAdsType(_adsType),_strSoltName,DataStatisticsManager.NSE_RCEPT,"Strategy to intercept");
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Cachs the ad.
	/// </summary>
	/// <param name="_adsType">Ad ad type.</param>
	/// <param name="_strSoltName">Solt name.</param>
	/// <param name="advertisingLoadHandle">Advertising load handle.</param>
	public static void CacheAds (AdsType _adsType,string _strSoltName,AdvertisingLoadHandle advertisingLoadHandle)
	{
		IsNullInstance();
		if (Application.platform.Equals (RuntimePlatform.IPhonePlayer) || Application.platform.Equals (RuntimePlatform.Android)) {
			if(dicLoadHandle.ContainsKey(_strSoltName))
				dicLoadHandle[_strSoltName] = advertisingLoadHandle;
			else
				dicLoadHandle.Add(_strSoltName,advertisingLoadHandle);

			string[] strArray = DataStatisticsManager.AdsArrayWithSoltId (_adsType, _strSoltName);
			if(strArray == null)
			{
				if(bOpenlog)Debug.Log("ninegamelog 策略组为空");
			}
			else
			{
				for(int i =0;i<strArray.Length;i++)
				{
					if (Application.platform.Equals (RuntimePlatform.Android)) {
						AdsArray ad = strToArray_Android(strArray[i]);
						if(bOpenlog)
							Debug.Log("_jsontest adsArray :"+ad.platform+"&"+ad.realid);
						if (!IsReadyPlayAds (_adsType, ad.platform, ad.realid, _strSoltName)) {
							AdLoad (_adsType, ad.platform, ad.realid, _strSoltName);
						}
					}else if (Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
						AdsArray ad = strToArray(strArray[i]);
						if (!IsReadyPlayAds (_adsType, ad.platform, ad.realid, _strSoltName)) {
							AdLoad (_adsType, ad.platform, ad.realid, _strSoltName);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 播放广告时，对传入的策略组进行遍历，直到开播，或遍历完成
	/// </summary>
	/// <returns>The show ads name.</returns>
	/// <param name="adsType">Ads type.</param>
	/// <param name="soltName">Solt name.</param>
	/// <param name="level">Level.</param>
	/// <param name="realId">Real identifier.</param>
	/// <param name="plat">Plat.</param>
	/// <param name="highShowPlat">High show plat.</param>
	private static string getShowAdsName(AdsType adsType, string soltName,int level,out string realId,out string plat,out HighShowPlat highShowPlat)
	{
		string _strResult = string.Empty;
		realId = string.Empty;
		plat = string.Empty;
		// Out parameters need a value before any return; empty strings mean nothing was selected.
		highShowPlat = null;
		// 判断玩家等级是否符合配置表
		if (adsType.Equals (AdsType.Inter)) {
			if(!DataStatisticsManager.CanPlayAdsOfType(soltName,level))
			{
				if(bOpenlog)Debug.Log("ninegamelog 插屏广告当前关卡不可播放");
				return string.Empty;
			}
		}
	
		string[] strArray = DataStatisticsManager.AdsArrayWithSoltId (adsType, soltName);
		
		if(strArray == null)
		{
			if(bOpenlog)Debug.Log("ninegamelog 策略组为空");
			return string.Empty;
		}else
		{
			
			// highShowPlat is non-null only when a list exists, and only the Android branch fills
			// its fields.
			highShowPlat = new HighShowPlat();
			for(int i =0;i<strArray.Length;i++)
			{
				if(bOpenlog)Debug.Log("_jsontest 1 :"+strArray[i]);
				if (Application.platform.Equals (RuntimePlatform.Android)) {
					AdsArray ad = strToArray_Android(strArray[i]);

					if(bOpenlog)Debug.Log("_jsontest adsArray :"+ad.platform+"&"+ad.realid);
					// Entry 0 is the highest-priority platform.
					if(i.Equals(0))
					{
						// 这个是保存最高优先级的广告平台数据
						highShowPlat.codeId = ad.realid;
						highShowPlat.plat = ad.platform;
					}
					if(IsReadyPlayAds(adsType,ad.platform,ad.realid,soltName))
					{
						_strResult = ad.platform;
						realId = ad.realid;
						plat = ad.platform;
						break;
					}else
					{
						AdLoad(adsType,ad.platform,ad.realid,soltName);
					}
				}else if (Application.platform.Equals (RuntimePlatform.IPhonePlayer)) {
					AdsArray ad = strToArray(strArray[i]);
					if(IsReadyPlayAds(adsType,ad.platform,ad.realid,soltName))
					{
						_strResult = ad.platform;
						realId = ad.realid;
						plat = ad.platform;
						break;
					}else
					{
						AdLoad(adsType,ad.platform,ad.realid,soltName);
					}
				}
			}

			return _strResult;
		}

	}

	/// <summary>
	/// Holds the platform and code of the first strategy entry.
	/// </summary>
	private class HighShowPlat
	{
		public string plat;
		public string codeId;
	}

	/// <summary>
	/// 播放广告时候，将策略组转换为策略组数据
	/// </summary>
	/// <param name="_content">Content.</param>
	private static AdsArray strToArray(string _content)
	{
		AdsArray _adsArray = new AdsArray();
		string _cont = _content.Substring (1,_content.Length-2);
		if(bOpenlog)Debug.Log("ninegamelog  sp1:"+_cont);
		string[] _sArray = _cont.Split (new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < _sArray.Length ; i++) {
			
			// Inner spaces are removed too, so parsed values never contain whitespace.
			string _strResult = _sArray [i].Replace ("\n", "").Replace (" ", "").Replace ("\t", "").Replace ("\r", "");
			if(bOpenlog)Debug.Log("ninegamelog  _strResult :"+i+" : "+_strResult);
			if (_strResult.StartsWith ("platformCode=")) {
				_adsArray.realid = _strResult.Replace ("platformCode=", "");
			}else if (_strResult.StartsWith ("platformName=")) {
				_adsArray.platform = _strResult.Replace ("platformName=", "");
			}else if (_strResult.StartsWith ("platformSpaceName=")) {
				_adsArray.name = _strResult.Replace ("platformSpaceName=", "");
			}
		}
		if(bOpenlog)Debug.Log(string.Format("ninegamelog  json array : name:{0}---realid:{1}---plat:{2}",_adsArray.name,_adsArray.realid,_adsArray.platform));
		return _adsArray;
	}

	/// <summary>
	/// 策略组数据
	/// </summary>
	private class AdsArray
	{
		public string realid;
		public string platform;
		public string name;
	}
	/// <summary>
	/// 播放广告调用
	/// 获取策略组中是否有可广告
	/// </summary>
	/// <returns><c>true</c>, if ready play ads was ised, <c>false</c> otherwise.</returns>
	/// <param name="_adsType">Ads type.</param>
	/// <param name="_strSoltId">ad type.</param>
	/// <param name="_strSoltName">广告位名称</param>
	private static bool IsReadyPlayAds(AdsType _adsType,string channel,string _strSoltId,string _strSoltName)
	{
			IsNullInstance();
		if(bOpenlog)Debug.Log("ninegamelog IsReadyPlayAds:"+Application.platform);
			if (Application.platform.Equals (RuntimePlatform.IPhonePlayer) || Application.platform.Equals (RuntimePlatform.Android))
			{
			if(bOpenlog)Debug.Log("ninegamelog call IsReadyPlayAds");
			return localAdvertising.bHaveCache(channel,getAdsType(_adsType),_strSoltId);
			}else
			{
				return true;
			}
	}
	/// <summary>
	/// 
	/// 加载广告
	/// </summary>
	/// <param name="_adsType">Ad ad type.</param>
	/// <param name="_channel">Channel.</param>
	/// <param name="_soltId">Solt identifier.</param>
	/// <param name="_adName">Ad name.</param>
	private static void AdLoad(AdsType _adsType,string _channel,string _soltId,string _adName)
	{
		IsNullInstance();
		
		if (Application.platform.Equals (RuntimePlatform.IPhonePlayer) || Application.platform.Equals (RuntimePlatform.Android)) 
		{
			localAdvertising.CachesAds(_channel,getAdsType(_adsType), _soltId, _adName);
		}
	}
	
	/// <summary>
	/// 将广告类型根据传入格式转换成对应字符
	/// </summary>
	/// <returns>The ads type.</returns>
	/// <param name="_adsType">Ad ad type.</param>
	private static string getAdsType(AdsType _adsType)
	{
		return _adsType.Equals (AdsType.Inter)?ad_inter:ad_rwd;
	}
	
	/// <summary>
	/// 解析安卓平台传入的策略组
	/// </summary>
	/// <returns>The to array android.</returns>
	/// <param name="_content">Content.</param>
	private static AdsArray strToArray_Android(string _content)
	{
		AdsArray _adsArray = new AdsArray();
		string _contentend = _content.Split('{')[1];
		_contentend = _contentend.Split('}')[0];
		
		string[] _sArray = _contentend.Split (new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < _sArray.Length ; i++) {
			
			string _strResult = _sArray [i].Replace ("\n", "").Replace (" ", "").Replace ("\t", "").Replace ("\r", "");
			if(bOpenlog)Debug.Log("_jsontest 2 :"+_strResult);
			if(bOpenlog)Debug.Log("ninegamelog  _strResult :"+i+" : "+_strResult);
			if (_strResult.StartsWith ("platformCode=")) {
				_adsArray.realid = _strResult.Replace ("platformCode=", "");
				_adsArray.realid = _adsArray.realid.Substring(1,_adsArray.realid.Length-2);
			}else if (_strResult.StartsWith ("platformName=")) {
				_adsArray.platform = _strResult.Replace ("platformName=", "");
				_adsArray.platform = _adsArray.platform.Substring(1,_adsArray.platform.Length-2);
			}else if (_strResult.StartsWith ("platformSpaceName=")) {
				_adsArray.name = _strResult.Replace ("platformSpaceName=", "");
				_adsArray.name = _adsArray.name.Substring(1,_adsArray.name.Length-2);
			}
		}
		if(bOpenlog)Debug.Log(string.Format("ninegamelog  json array : name:{0}---realid:{1}---plat:{2}",_adsArray.name,_adsArray.realid,_adsArray.platform));
		return _adsArray;
	}
}
