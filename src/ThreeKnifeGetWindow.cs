/*
 * Offer window for three extra trident knives. Get shows a rewarded ad. When the ad displays, it
 * installs an AdsUtil.actionAds callback, and only a true result later adds 3 to threeCnt,
 * refreshes the fight's knife count and closes the window. Close just closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ThreeKnifeGetWindow : MonoBehaviour
{
    [SerializeField]
    private Button mBtnGet;
    [SerializeField]
    private Button mBtnClose;

    private void Awake()
    {
        mBtnGet.onClick.AddListener(() =>
        {
            AdsManager.DisplayAds(AdsType.Reward, "激励视频_三叉戟", UserDataUtil.userLv, new HandelResult(),
                (displayEnum, _result) =>
                {
                    if (displayEnum.Equals(DisplayEnum.Success))
                    {
                        // Nothing is granted at display time, and the reward waits for actionAds
                        // to be invoked with true.
                        AdsUtil.actionAds = bSuccess =>
                        {
                            if (bSuccess)
                            {
                                UserDataUtil.threeCnt += 3;
                                FightingManager.I.RefreshKnifeNum();
                                UIManager.I.CloseWindow(UIUtil.Three);
                            }
                        };
                    }
                });
        });

        mBtnClose.onClick.AddListener(() => { UIManager.I.CloseWindow(UIUtil.Three); });
    }
}
