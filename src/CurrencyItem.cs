/*
 * Shows the player's coin and gem totals and keeps them in step with UserDataUtil: every
 * assignment to coinNum or gemNum stores the new total, reports the change to
 * DataStatisticsManager and rewrites the label. Init loads the stored totals, and AddCoin and
 * AddGem move a total towards a new value with a DOTween count-up, then run an optional callback.
 * tfCoin and tfGem expose the icon transforms as targets for flying currency effects.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyItem : MonoBehaviour
{
    [SerializeField]
    private Image mImgCoin;
    [SerializeField]
    private Image mImgCoinGem;
    [SerializeField]
    private Text mTxtCoinNum;
    [SerializeField]
    private Text mTxtGemNum;
    
    private int _coinNum;
    private int _gemNum;

    public Transform tfCoin
    {
        get { return mImgCoin.transform; }
    }

    public Transform tfGem
    {
        get { return mImgCoinGem.transform; }
    }

    /// <summary>
    /// Assigning the stored totals back through the setters logs a change of zero and refreshes
    /// both labels.
    /// </summary>
    public void Init()
    {
        coinNum = UserDataUtil.coin;
        gemNum = UserDataUtil.diamond;
    }

    public int coinNum
    {
        get { return _coinNum; }
        set
        {
            // Every set, including each tween step, writes UserDataUtil and logs the delta from
            // the stored value.
            _coinNum = value;
            var old = UserDataUtil.coin;
            DataStatisticsManager.CustomEvent("CoinNum", (_coinNum - old).ToString());
            UserDataUtil.coin = _coinNum;
            
            // A negative total is still stored; only the label is clamped to 0.
            if (_coinNum < 0)
            {
                mTxtCoinNum.text = "0";
                return;
            }
            // From 100000 up the count shows in thousands, rounded down: 123456 shows "123k".
            if (_coinNum >= 100000)
            {
                mTxtCoinNum.text = (_coinNum / 1000) + "k";
                return;
            }
            mTxtCoinNum.text = _coinNum.ToString();
        }
    }
    
    public int gemNum
    {
        get { return _gemNum; }
        set
        {
            _gemNum = value;
            var old = UserDataUtil.diamond;
            DataStatisticsManager.CustomEvent("DiamondNum", (_gemNum - old).ToString());

            UserDataUtil.diamond = _gemNum;
            
            if (_gemNum < 0)
            {
                mTxtGemNum.text = "0";
                return;
            }
            
            // Same rule as coins: 250000 gems shows "250k".
            if (_gemNum >= 100000)
            {
                mTxtGemNum.text = (_gemNum / 1000) + "k";
                return;
            }
            mTxtGemNum.text = _gemNum.ToString();
        }
    }

    private Tween coinT;
    private Tween gemT;

    public void AddCoin(int num, float timeDlay, Action action = null)
    {
        // The target is fixed now; tween steps set whole values and the final set lands exactly on
        // it.
        var value = coinNum + num;
        // timeDlay is the tween's duration in seconds, not a delay; a negative num counts down.
        DOTween.To(() => coinNum, v => coinNum = v, value, timeDlay).OnComplete(() =>
        {
            coinNum = value;
            action?.Invoke();
        });
    }
    
    /// <summary>
    /// Gems follow the same path as coins: the target is fixed before the tween starts.
    /// </summary>
    public void AddGem(int num, float timeDlay, Action action = null)
    {
        var value = gemNum + num;
        DOTween.To(() => gemNum, v => gemNum = v, value, timeDlay).OnComplete(() =>
        {
           gemNum = value;
            action?.Invoke();
        });
    }
}
