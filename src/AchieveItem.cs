/*
 * Shows one achievement group as a row with the tier to claim or reach next, its reward, its
 * progress and a claim button. Init checks the group's tiers against the saved progress and
 * claimed count, picks the tier to show and sets idx. A click saves the claim through UserDataUtil
 * and plays the coin or gem fly animation. Once the currency is added, RefreshItem re-runs Init
 * and lifts bLock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchieveItem : MonoBehaviour
{
    [SerializeField]
    private Text mTxtTitle;
    [SerializeField]
    private Image mImgIcon;
    [SerializeField]
    private Text mTxtRwdNum;
    [SerializeField]
    private Text mTxtProg;
    [SerializeField]
    private Image mImgProg;
    [SerializeField]
    private Button mBtnGet;
    /// <summary>
    /// Set when a claim starts and cleared only in RefreshItem, so a second tap during the reward
    /// animation does nothing.
    /// </summary>
    private bool bLock;
    /// <summary>
    /// 1-based number of the tier Init stopped on, so GetReward reads data.datas[idx - 1].
    /// </summary>
    private int idx;
    private bool bCanReceive;
    private AchieveGroupData data;

    private void Awake()
    {
        mBtnGet.onClick.AddListener(OnBtnGetClick);
    }

    private void OnBtnGetClick()
    {
        if (bLock)
        {
            return;
        }

        if (bCanReceive)
        {
            bLock = true;
            // The claim is saved before the reward plays, so the Init that RefreshItem later runs
            // already sees the higher claimed count.
            UserDataUtil.RefreshTaskIndex(data.index, idx);
            GetReward();
        }
    }
    
    private void GetReward()
    {
        var icon = data.datas[idx - 1].icon;
        var num = data.datas[idx - 1].rwdnum;
        // Icon "coin" uses animator type 0 and "gem" uses type 1. Both add rwdnum and refresh the
        // row in the add callback.
        if (icon.Equals("coin"))
        {
            AnimatorMgr.I.ShowCurrencyAnimator(0, mImgIcon.transform, MainUIManager.I.CurrencyItem.tfCoin);
            MainUIManager.I.CurrencyItem.AddCoin(num, 0.5f, () =>
            {
                RefreshItem();
            });
        }
        else if(icon.Equals("gem"))
        {
            AnimatorMgr.I.ShowCurrencyAnimator(1, mImgIcon.transform, MainUIManager.I.CurrencyItem.tfGem);
            MainUIManager.I.CurrencyItem.AddGem(num, 0.5f, () =>
            {
                RefreshItem();
            });
        }
    }

    public void Init(AchieveGroupData _data)
    {
        idx = 0;
        data = _data;
        bCanReceive = false;
        var num = UserDataUtil.getNumOfDataProgress(_data.index);
        var claimedCnt = UserDataUtil.TaskRewardIndex(_data.index);
        int getIdx = -1;
        // 查找下一个可以领取的任务
        for (int i = 0; i < _data.datas.Count; i++)
        {
            // getIdx ends on the first unreached tier, on the first claimable tier, or on the last
            // tier once every tier is reached and claimed. E.g. compnum 10, 50 and 100 with
            // progress 60 and two claimed stops at index 2, shows 60/100 and hides the button.
            getIdx = i;
            if (_data.datas[i].compnum > num)
            {
                break;
            }

            idx++;

            // claimedCnt is how many tiers are already claimed; e.g. claimedCnt 2 with three
            // completed tiers makes tier 3 claimable.
            if (claimedCnt < idx)
            {
                bCanReceive = true;
                break;
            }
        }

        mBtnGet.gameObject.SetActive(bCanReceive);

        // Stays -1 only when the group has no tiers, which leaves the row's texts and images
        // unchanged.
        if (!getIdx.Equals(-1))
        {
            var strTask = AchieveUtil.getStrByType(_data.index);
            // Group index 12 keeps the title already in the text instead of a formatted one.
            if (!_data.index.Equals(12))
            {
                mTxtTitle.text = string.Format(strTask, _data.datas[getIdx].compnum);
            }

            mImgIcon.overrideSprite = SpriteManager.I.getSprite(_data.datas[getIdx].icon);
            mTxtRwdNum.text = _data.datas[getIdx].rwdnum.ToString();

            mTxtProg.text = string.Format("{0}/{1}", num, _data.datas[getIdx].compnum);
            mImgProg.fillAmount = num / ((_data.datas[getIdx].compnum) * 1f);
        }
    }

    public void RefreshItem()
    {
        Init(data);
        bLock = false;
    }
}
