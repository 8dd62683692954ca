/*
 * Receives the ad SDK's lifecycle callbacks by overriding AdvertisingCallBack, and each override
 * calls the base handler before doing its own work. A completed view is the one event with game
 * effects: it advances a task and then tells AdsUtil that the ad succeeded.
 */
using velrerix.advertising;
using UnityEngine;

/// <summary>
/// Ad SDK callback. Only ShowComplete reports back, firing AdsUtil.actionAds(true); the others just
/// log.
/// </summary>
public class HandelResult : AdvertisingCallBack
{
    public override void ShowComplete(AdvertisingInfo advertisingInfo)
    {
        
        base.ShowComplete(advertisingInfo);
        Debug.Log("testlog showcomplete");        
        // Task 3 gains one step per completed ad. This runs before actionAds, so the progress is
        // kept even if that call throws.
        UserDataUtil.RefreshTask(3, 1);
        // Throws if nothing has subscribed to actionAds, since the delegate is null then.
        AdsUtil.actionAds(true);
    }

    public override void Close(AdvertisingInfo advertisingInfo)
    {
        base.Close(advertisingInfo);
        Debug.Log("testlog Close");
    }

    public override void StartShow(AdvertisingInfo advertisingInfo)
    {
        base.StartShow(advertisingInfo);
        Debug.Log("testlog StartShow");
    }

    public override void Click(AdvertisingInfo advertisingInfo)
    {
        base.Click(advertisingInfo);
        Debug.Log("testlog Click");
    }

    public override void LoadComplete(AdvertisingInfo advertisingInfo)
    {   
        base.LoadComplete(advertisingInfo);
        Debug.Log("testlog LoadComplete");
    }

    public override void LoadFail(AdvertisingInfo advertisingInfo)
    {
        base.LoadFail(advertisingInfo);
        // A failed load sends nothing to AdsUtil, so a listener on actionAds hears nothing from
        // this handler for it.
        Debug.Log("testlog LoadFail");
    }

    public override void ShowFail(AdvertisingInfo advertisingInfo)
    {
        base.ShowFail(advertisingInfo);
        Debug.Log("testlog ShowFail");
    }

    public override void Skip(AdvertisingInfo advertisingInfo)
    {
        base.Skip(advertisingInfo);
        // A skipped ad only logs, so it brings neither task progress nor an actionAds call.
        Debug.Log("testlog Skip");
    }

    public override void StartLoad(AdvertisingInfo advertisingInfo)
    {
        base.StartLoad(advertisingInfo);
        Debug.Log("testlog StartLoad");
    }
}
