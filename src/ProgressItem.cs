/*
 * Animates a 300-unit level progress bar and labels it with UserDataUtil.userLv.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressItem : MonoBehaviour
{
    [SerializeField]
    Image mImgProg;

    [SerializeField]
    Text mTextLv;

    public void Init(float _prog = 0)
    {
        mTextLv.text = string.Format("第{0}关", UserDataUtil.userLv);
        // A delay of 0 empties the bar at once.
        FillAmount(0, 0);
    }

    public void FillAmount(float _prog , float delay = 0.5f)
    {
        float _val = _prog * 300;
        // Width and x move together, with x shifted by half the missing width: prog 0.5 gives
        // width 150 and x -75.
        mImgProg.transform.DOLocalMoveX(-(300 - _val) / 2, delay).SetEase(Ease.Linear);
        Vector2 _oriSize = mImgProg.rectTransform.sizeDelta;
        
        DOTween.To(() =>
        {
            return mImgProg.rectTransform.sizeDelta;
        }, (v) =>
        {
            mImgProg.rectTransform.sizeDelta = v;
        }, new Vector2(_val, _oriSize.y), delay).SetEase(Ease.Linear);
    }
}
