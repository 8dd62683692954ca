/*
 * Receives string messages from the native ad and statistics layers on a persistent GameObject and
 * passes them to handles registered in AdsManager and DataStatisticsManager. Ad messages are
 * ';'-separated key:value pairs that getInfo turns into a name, id, error and state. The name
 * selects the handle and the state selects the callback. Statistics messages are '&'-separated
 * key, value and error parts sent to DataStatisticsManager.dataAnsyHandle by key. AdsManager.Init
 * reads I, which creates the object.
 */
using UnityEngine;

/// <summary>
/// java回调到unity层数据接收控制类
/// </summary>
public class AdvertisingHandleManager : MonoBehaviour
{

	/// <summary>
	/// java回调返回的结果
	/// </summary>
	public class AdvertisingResult
	{
		public string id;
		public string name;
		public string error;
		public string state;
	}
	/// <summary>
	/// 单例
	/// </summary>
	/// <value>The i.</value>
	private static AdvertisingHandleManager _i = null;
	/// <summary>
	/// The getter looks up the object by name on every access and creates a new one when it is
	/// gone, for example after it was destroyed. DontDestroyOnLoad keeps it across scene loads.
	/// </summary>
	public static AdvertisingHandleManager I {
		get {
			if(null == GameObject.Find("fenrirex_adshandle"))
				_i = null;
			if (_i == null) {
				GameObject obj = new GameObject ();
				obj.name = "fenrirex_adshandle";
				AdvertisingHandleManager manager = obj.AddComponent<AdvertisingHandleManager> ();
				_i = manager;
				DontDestroyOnLoad(manager);			}
			return _i;
		}

	}
	//java回调unity，游戏开发请勿修改
	/// <summary>
	/// 广告回调 On load
	/// </summary>
	/// <param name="state">State.</param>
	public void AdvertisingLoad(string state)
	{
		if(AdsManager.bOpenlog)
			Debug.Log("ninegamelog AdvertisingLoad:"+state);
		if (string.IsNullOrEmpty (state))
			return;

		AdvertisingResult result = getInfo (state);
		string resultstr = string.Format("ninegamelog AdvertisingResult is name:{0}--id:{1}--state:{2}",result.name,result.id,result.state);
		if(AdsManager.bOpenlog)Debug.Log(resultstr);
		if(AdsManager.bOpenlog)
		{
			System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>(AdsManager.dicLoadHandle.Keys);
			Debug.Log("ninegamelog names length:"+keys.Count);
			for(var i=0;i<keys.Count;i++)
			{
				Debug.Log("ninegamelog names i="+i +":" + keys[i]);
			}
		}
		if(AdsManager.dicLoadHandle.ContainsKey(result.name))
		{
			// A matched name with no state field makes this Equals call throw.
			if(result.state.Equals("loadover"))
			{
				AdsManager.dicLoadHandle[result.name].LoadComplete(new velrerix.advertising.AdvertisingInfo(){error=result.error,id=result.id,name= result.name});
			}else if(result.state.Equals("loadfail"))
			{
				AdsManager.dicLoadHandle[result.name].LoadFail(new velrerix.advertising.AdvertisingInfo(){error=result.error,id=result.id,name= result.name});
			}
		}
	}
	/// <summary>
	/// 广告回调 On show
	/// </summary>
	/// <param name="state">State.</param>
	public void AdvertisingShow(string state)
	{
		if (string.IsNullOrEmpty (state))
			return;
		
		AdvertisingResult result = getInfo (state);
		string resultstr = string.Format("ninegamelog AdvertisingShow is name:{0}--id:{1}--state:{2}",result.name,result.id,result.state);
		if(AdsManager.bOpenlog)Debug.Log(resultstr);
		if(AdsManager.bOpenlog)
		{
			System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>(AdsManager.dicShowHandle.Keys);
			Debug.Log("ninegamelog AdvertisingShow names length:"+keys.Count);
			for(var i=0;i<keys.Count;i++)
			{
				Debug.Log("ninegamelog AdvertisingShow names i="+i +":" + keys[i]);
			}
		}
		// The states showover, showfail, close, skip and click map to ShowComplete, ShowFail,
		// Close, Skip and Click; any other state is ignored.
		if(AdsManager.dicShowHandle.ContainsKey(result.name))
		{
			if(result.state.Equals("showover"))
			{
				AdsManager.dicShowHandle[result.name].ShowComplete(new velrerix.advertising.AdvertisingInfo(){error=result.error,id=result.id,name= result.name});
			}else if(result.state.Equals("showfail"))
			{
				AdsManager.dicShowHandle[result.name].ShowFail(new velrerix.advertising.AdvertisingInfo(){error=result.error,id=result.id,name= result.name});
			}else if(result.state.Equals("close"))
			{
				AdsManager.dicShowHandle[result.name].Close(new velrerix.advertising.AdvertisingInfo(){error=result.error,id=result.id,name= result.name});
			}else if(result.state.Equals("skip"))
			{
				AdsManager.dicShowHandle[result.name].Skip(new velrerix.advertising.AdvertisingInfo(){error=result.error,id=result.id,name= result.name});
			}else if(result.state.Equals("click"))
			{
				AdsManager.dicShowHandle[result.name].Click(new velrerix.advertising.AdvertisingInfo(){error=result.error,id=result.id,name= result.name});
			}
		}
	}

	/// <summary>
	/// Removes all whitespace from each ';' part and matches the name:, id:, error: and state:
	/// prefixes; a later duplicate key overwrites an earlier one, and absent keys stay null. For
	/// example, "name: a ; state: close" gives name "a" and state "close". A name field is required
	/// because it is read without a null check below.
	/// </summary>
	private AdvertisingResult getInfo(string msg)
	{
		AdvertisingResult result = new AdvertisingResult();
		string[] strArray = msg.Split (new string[]{";"}, System.StringSplitOptions.RemoveEmptyEntries);
		for(int i =0;i<strArray.Length;i++)
		{
			
			string _strResult = strArray [i].Replace ("\n", "").Replace (" ", "").Replace ("\t", "").Replace ("\r", "");
			if (_strResult.StartsWith ("name:")) {
				result.name = _strResult.Replace ("name:", "");
			}else if (_strResult.StartsWith ("id:")) {
				result.id = _strResult.Replace ("id:", "");
			}else if (_strResult.StartsWith ("error:")) {
				result.error = _strResult.Replace ("error:", "");
			}else if (_strResult.StartsWith ("state:")) {
				result.state = _strResult.Replace ("state:", "");
			}
		}
		// This name arriving without the space is rewritten to the spaced form before the handle
		// lookup.
		if(result.name.Equals("激励视频_结算三倍奖励"))
			result.name = "激励视频_结算 三倍奖励";
		return result;
	}
	/// <summary>
	/// 统计回调上传
	/// </summary>
	/// <param name="value">Value.</param>
	public void DataStatisticsCallBack(string value)
	{
		
		// Exceptions are logged and not rethrown. For example, "k&v&" splits into key "k", value
		// "v" and error "", so the handler gets (true, "v"), while "k&&err" gives (false, "err").
		// An unknown key is ignored.
		try{			
		if(DataStatisticsManager.bOpenlog)Debug.Log("data callback value is:"+value);
		if(string.IsNullOrEmpty(value))
			Debug.LogError("获取信息为空");
		else
		{
		DataStatisticsResult res =	ParseResult(value);
		if(DataStatisticsManager.dataAnsyHandle.ContainsKey(res.key))
		{
			if(string.IsNullOrEmpty(res.error))
				DataStatisticsManager.dataAnsyHandle[res.key](true,res.value);
			else
				DataStatisticsManager.dataAnsyHandle[res.key](false,res.error);
		}
		}
		}catch(System.Exception e)
		{
			Debug.LogError("解析统计回调信息数据出错："+e);
		}
	}

	public class DataStatisticsResult
	{
		public string key;
		public string value;
		public string error;
	}

	private DataStatisticsResult ParseResult(string s)
	{
		DataStatisticsResult result = new DataStatisticsResult();
		// At least three parts are needed or the indexing throws into the caller's catch; parts
		// past the third are ignored.
		string[] args = s.Split ('&');
		result.key = args [0];
		result.value = args [1];
		result.error = args [2];
		return result;
	}
}
