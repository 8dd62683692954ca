/*
 * Runs the window shown after a lost fight. Awake wires four buttons, picks which of two panels to
 * show from FightingManager progress, shows a coin figure and logs a level failure event. The
 * claim path plays a coin flight to the currency bar, adds coins through FightingManager, closes
 * the window, returns to the main view, zeroes MapUtil.iRwdCnt and releases btnLock 0.2 seconds
 * later. Revive and double rewards first play a rewarded ad and act only in the handler assigned
 * to AdsUtil.actionAds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FailedWindowMgr : MonoBehaviour
{
    [SerializeField] private GameObject mObj1;
    [SerializeField] private GameObject mObj2;
    [SerializeField] private Image mImgLight;
    [SerializeField] private Image mImgIcon;
    [SerializeField] private Button mBtnRecive;
    [SerializeField] private Button mBtnNo;
    [SerializeField] private Button mBtnGetReward;
    [SerializeField] private Button mBtnDouble;
    [SerializeField] private Text mTxtCoinNum;

    private bool btnLock;
    private void Awake()
    {
        mBtnNo.onClick.AddListener(OnBtnNoClick);
        // The reward button shares the No handler, so both pay the same normal claim.
        mBtnGetReward.onClick.AddListener(OnBtnNoClick);
        mBtnDouble.onClick.AddListener(OnBtnDoubleClick);
        mBtnRecive.onClick.AddListener(OnBtnReciveClick);

        // mObj1 shows while progress is below 2, and mObj2 from 2 onward.
        mObj1.SetActive(FightingManager.I.mIProg<2);
        mObj2.SetActive(FightingManager.I.mIProg>=2);
        // Displays double the shot total as the coin count.
        mTxtCoinNum.text = (FightingManager.I.allShot * 2).ToString();

        // Logs the level with the fight start time and the current time, both as GlobalConst
        // integers, and a "FAILURE" result.
        DataStatisticsManager.levelEvent(UserDataUtil.userLv.ToString(), FightingManager.I._startTime, GlobalConst.ConvertDateTimeToInt(System.DateTime.Now),"FAILURE");
    }

    private void Update()
    {
        // Turns the light by -0.5 degrees about z on each frame, so its speed follows the frame
        // rate.
        mImgLight.transform.Rotate(new Vector3(0, 0, -0.5f));
    }

    private void Rot()
    {
        // Rot restarts itself on completion to loop a full turn every second.
        mImgLight.transform.DORotate(new Vector3(0, 0, -360), 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Setting the rotation back to zero lets the next tween to -360 make a full turn again
            // rather than finish at once.
            mImgLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            Rot();
        });
    }

    private void OnBtnNoClick()
    {
        // btnLock gates reward and revive clicks from the first claim on, and is cleared 0.2
        // seconds after the window closes.
        if (btnLock) return;
        btnLock = true;
        AnimatorMgr.I.ShowCurrencyAnimator(0,mBtnNo.transform,FightingManager.I.currencyItem.tfCoin, () =>
        {
            // Normal claim pays twice iRwdCnt; the counter is reset only after the coins have been
            // added.
            FightingManager.I.AddCoin(MapUtil.iRwdCnt * 2, 1f, () =>
            {
                UIManager.I.CloseWindow(UIUtil.Failed);
                UIManager.I.ShowView(UIUtil.Main);
                StartCoroutine(WaitTime());
                MapUtil.iRwdCnt = 0;
            });
        });
    }

    private IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.2f);
        btnLock = false;
    }

    private void OnBtnReciveClick()
    {
        // This checks btnLock but does not set it, so the ad can be requested more than once.
        if (btnLock) return;
        AdsManager.DisplayAds(AdsType.Reward, "激励视频_立即复活", UserDataUtil.userLv, new HandelResult(), (displayEnum,_result) =>
        {
            if (displayEnum == DisplayEnum.Success)
            {
                // The revive runs only once the ad reports a completed view. It then resumes the
                // fight through FightingManager.Recive and closes this window.
                AdsUtil.actionAds = (bSuccess) =>
                {
                    if (bSuccess)
                    {
                        FightingManager.I.Recive();
                        UIManager.I.CloseWindow(UIUtil.Failed);
                    }
                };
            }
        });
    }

    private void OnBtnDoubleClick()
    {
        AdsManager.DisplayAds(AdsType.Reward, "激励视频_双倍金币", UserDataUtil.userLv, new HandelResult(), (displayEnum,_result) =>
        {
            if (displayEnum == DisplayEnum.Success)
            {
                AdsUtil.actionAds = (bSuccess) =>
                {
                    if (bSuccess)
                    {
                        AnimatorMgr.I.ShowCurrencyAnimator(0, mBtnDouble.transform, FightingManager.I.currencyItem.tfCoin, () =>
                        {
                            // The ad-doubled claim pays four times iRwdCnt, twice the normal
                            // claim.
                            FightingManager.I.AddCoin(MapUtil.iRwdCnt * 4, 1f, () =>
                            {
                                UIManager.I.CloseWindow(UIUtil.Failed);
                                UIManager.I.ShowView(UIUtil.Main);
                                StartCoroutine(WaitTime());
                                MapUtil.iRwdCnt = 0;
                            });
                        });
                    }
                };
            }
        });
    }
}
