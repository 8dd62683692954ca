/*
 * Runs the lucky wheel. Awake picks the first result and fills the item slots. The start spin is
 * free; the again spin goes through a rewarded ad and the AdsUtil.actionAds callback. Both spins
 * tween mTfZQ with DOTween for 5 s, then show the again and close buttons and call Reward for the
 * _lucky index.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LuckyWindow : MonoBehaviour
{
    [SerializeField] private Button mBtnStart;
    [SerializeField] private Button mBtnAgain ;
    [SerializeField] private Button mBtnNo;

    [SerializeField] private Transform mTfZQ;
    [SerializeField] private AnimationCurve animationCurve;
    [SerializeField] private List<LuckyItem> luckyItems;

    private int _lucky;

    private void Awake()
    {
        mBtnAgain.onClick.AddListener(OnBtnAgainClick);
        mBtnStart.onClick.AddListener(OnBtnStartClick);
        // The result is chosen before the spin, and the rotation is computed to land on it.
        _lucky = LuckyUtil.getLuckyNum;

        List<LuckyItemData> lit = LuckyUtil.luckyItems;
        for (int i = 0; i < luckyItems.Count; i++)
        {
            luckyItems[i].Init(lit[i]);
        }


        mBtnNo.onClick.AddListener(() =>
        {
            UIManager.I.CloseWindow(UIUtil.Lucky);
        });
    }

    private void OnBtnAgainClick()
    {
        AdsManager.DisplayAds(AdsType.Reward, "激励视频_多次抽奖", UserDataUtil.userLv, new HandelResult(), (displayEnum, _result) =>
        {
            if (displayEnum.Equals(DisplayEnum.Success))
            {
                // The ad result does not spin directly; it stores a callback that later receives a
                // success flag.
                AdsUtil.actionAds = (bSuccess) =>
                {
                    if (bSuccess)
                    {
                        _lucky = LuckyUtil.getLuckyNum;
                        // The turn is counted from where the last spin stopped.
                        float rot = LuckyUtil.getRot(_lucky) - mTfZQ.localEulerAngles.z;
                        // Subtracting 3600 adds ten full turns in the negative direction. From 0
                        // to a target of 90 the wheel turns by -3510 and stops at 90.
                        rot = rot - 360f * 10;
                        mTfZQ.DOBlendableRotateBy(new Vector3(0, 0, rot), 5f).SetEase(animationCurve).OnComplete(() =>
                        {

                            mBtnStart.gameObject.SetActive(false);
                            mBtnAgain.gameObject.SetActive(true);
                            mBtnNo.gameObject.SetActive(true);
                            Reward();
                        });
                    }
                };
            }
        });
    }
    private void OnBtnStartClick()
    {               
        // The free spin starts once; the button stays hidden from here on.
        mBtnStart.gameObject.SetActive(false);
        float rot = LuckyUtil.getRot(_lucky);
        rot = rot - 360f*10;
        mTfZQ.DOBlendableRotateBy(new Vector3(0, 0, rot), 5f).SetEase(animationCurve).OnComplete(() =>
        {

            mBtnStart.gameObject.SetActive(false);
            mBtnAgain.gameObject.SetActive(true);
            mBtnNo.gameObject.SetActive(true);
            Reward();
        });
    }

    /// <summary>
    /// 奖励
    /// </summary>
    private void Reward()
    {
        // Counts the task, then grants by the item's icon prefix; anything that is neither coin
        // nor gem grants a random permanent tier-4 weapon, if one is found.
        UserDataUtil.RefreshTask(1, 1);
        string icon = LuckyUtil.luckyItems[_lucky].icon;
        int num = LuckyUtil.luckyItems[_lucky].num;
        if (icon.StartsWith("coin"))
        {
            FightingManager.I.AddCoin(num, 0.8f);
        }
        else if(icon.StartsWith("gem"))
        {
            FightingManager.I.AddGem(num, 0.8f);
        }
        else
        {
            EquipItemData itemData =  EquipUtil.getRandomEquip(4);
            if(itemData!=null)
            {
                UserDataUtil.AddWeapon(itemData.icon, "max");
            }
        }            
    }







}
