/*
 * Level-complete window. On creation it shows allShot * 2 as the coin number, lays out the map
 * reward icons and logs a "PASS" level event. The effect object appears 0.5 seconds after Start.
 * Either reward button adds coins with a fly animation. After the coins are added, WaitTime closes
 * this window and opens the Lucky window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinWindow : MonoBehaviour
{
    [SerializeField]
    private List<Image> mImgBgs;
    [SerializeField]
    private List<Image> mImgIcons;
    [SerializeField]
    private Button mBtnDouble;
    [SerializeField]
    private Button mBtnRwd;
    [SerializeField]
    private Text mTxtCoinNum;
    [SerializeField]
    private List<Sprite> mSprites;
    [SerializeField]
    private List<Sprite> mSpritesBg;
    [SerializeField]
    private GameObject mObjEffect;

    private int _cnt;
    /// <summary>
    /// Blocks both reward buttons while a payout runs, and WaitTime clears it.
    /// </summary>
    private bool btnLock;

    private void Awake()
    {
        mBtnDouble.onClick.AddListener(OnBtnDoubleClick);
        mBtnRwd.onClick.AddListener(OnBtnRWDClick);
        mTxtCoinNum.text = (FightingManager.I.allShot * 2).ToString();
        Init();
    }

    private void Start()
    {
        StartCoroutine(DelayShowEffect());
    }

    private IEnumerator DelayShowEffect()
    {
        yield return new WaitForSeconds(0.5f);
        mObjEffect.SetActive(true);
    }

    private void Init()
    {
        // mapRwds is a list of integers separated by underscores. Each value picks an icon sprite,
        // and value % 4 picks its background. E.g. "5_2" gives icons 5 and 2 on backgrounds 1 and
        // 2.
        var strings = UserDataUtil.mapRwds.Split('_');
        _cnt = strings.Length;
        // Slots are filled from index 0, so mImgIcons and mImgBgs need at least as many entries as
        // there are values.
        for (int i = 0; i < strings.Length; i++)
        {
            mImgIcons[i].gameObject.SetActive(true);
            mImgIcons[i].overrideSprite = mSprites[int.Parse(strings[i])];
            mImgBgs[i].overrideSprite = mSpritesBg[int.Parse(strings[i]) % 4];
        }

        DataStatisticsManager.levelEvent(UserDataUtil.userLv.ToString(), FightingManager.I._startTime,
            GlobalConst.ConvertDateTimeToInt(DateTime.Now), "PASS");
    }

    private void OnBtnDoubleClick()
    {
        if (btnLock)
        {
            return;
        }
        AdsManager.DisplayAds(AdsType.Reward, "激励视频_双倍金币", UserDataUtil.userLv, new HandelResult(),
            (displayEnum, _result) =>
            {
                if (displayEnum.Equals(DisplayEnum.Success))
                {
                    // The payout waits for actionAds to be invoked with true, and btnLock is set
                    // only from then on.
                    AdsUtil.actionAds = bSuccess =>
                    {
                        if (bSuccess)
                        {
                            btnLock = true;
                            AnimatorMgr.I.ShowCurrencyAnimator(1, mBtnDouble.transform,
                                FightingManager.I.currencyItem.tfCoin);

                            // The doubled payout is MapUtil.iRwdCnt * 4 against * 2 for the normal
                            // button, e.g. 40 against 20 when iRwdCnt is 10.
                            FightingManager.I.AddCoin(MapUtil.iRwdCnt * 4, 2.1f, () =>
                            {
                                StartCoroutine(WaitTime());
                                // iRwdCnt is cleared only after the coins are added, so the payout
                                // above has already read it.
                                MapUtil.iRwdCnt = 0;
                            });
                        }
                    };
                }
            });
    }

    private void OnBtnRWDClick()
    {
        if (btnLock)
        {
            return;
        }

        btnLock = true;
        AnimatorMgr.I.ShowCurrencyAnimator(1, mBtnRwd.transform, FightingManager.I.currencyItem.tfCoin);
        FightingManager.I.AddCoin(MapUtil.iRwdCnt * 2, 2.1f, () =>
        {
            StartCoroutine(WaitTime());
            MapUtil.iRwdCnt = 0;
        });
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.2f);
        // The map reward list is emptied only when four rewards were shown.
        if (_cnt.Equals(4))
        {
            UserDataUtil.mapRwds = string.Empty;
        }

        btnLock = false;
        // The Win window is closed before Lucky opens, and closing destroys this object.
        UIManager.I.CloseWindow(UIUtil.Win);
        UIManager.I.ShowWindow(UIUtil.Lucky);
    }
}
