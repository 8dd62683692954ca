/*
 * Spawns short-lived animation objects under this object from three prefabs in games: index 0 for
 * fruit, 1 for currency and 2 for number popups. A fruit copy waits briefly and then flies to
 * FightingManager's end transform along the curve. When it lands it is destroyed, an effect plays
 * there, and FightingManager adds an image. A currency copy hands its movement to CurrencyAnimator
 * and is destroyed in the completion callback. A number popup shows the current shot value and is
 * removed after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AnimatorMgr : MonoBehaviour
{
    private static AnimatorMgr _i;
    public static AnimatorMgr I
    {
        get
        {
            if (_i == null)
            {
                _i = FindObjectOfType<AnimatorMgr>();
            }
            return _i;
        }
    }

    [SerializeField] private List<GameObject> games;

    [SerializeField] private AnimationCurve animationCurve;

    /// <summary>
    /// 水果动画
    /// </summary>
    public void ShowFruitAnimator(Transform _start, int tid, float delay)
    {
        GameObject go = Instantiate(games[0]);

        go.transform.SetParent(this.transform, false);
        // World position is set after parenting, so the copy appears exactly at the start point
        // whatever the parent's offset.
        go.transform.position = _start.position;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.GetComponent<FruitAnimator>().Show(tid);

        // The delay argument is the tween's duration, not a wait time; the wait before moving is
        // fixed inside the coroutine.
        StartCoroutine(waitTimeMove(go, tid, delay));
    }

    private IEnumerator waitTimeMove(GameObject obj, int tid, float delay)
    {
        // A fixed 0.2 s pause lets FruitAnimator.Show play before the move begins, so the total
        // flight is 0.2 s plus delay.
        yield return new WaitForSeconds(0.2f);
        obj.transform.DOMove(FightingManager.I.mtfEnd.position, delay).SetEase(animationCurve).OnComplete(() =>
        {
            Destroy(obj);
            //显示特效
            EffectMgr.I.ShowEffect(EffectUtil.getStr(tid), FightingManager.I.mtfEnd, 1f);
            FightingManager.I.AddImage(tid);
        });
    }

    /// <summary>
    /// 货币动画
    /// </summary>
    public void ShowCurrencyAnimator(int _type, Transform _start, Transform _end, System.Action action = null)
    {
        GameObject goo = Instantiate(games[1]);
        goo.transform.SetParent(this.transform, false);
        goo.transform.position = _start.position;
        goo.transform.localRotation = Quaternion.identity;
        goo.transform.localScale = Vector3.one;
        // The caller's action runs before the object is destroyed, so the action can still read
        // goo this frame.
        System.Action phandel = () =>
        {
            action?.Invoke();
            Destroy(goo);
        };
        goo.GetComponent<CurrencyAnimator>().Play(_type, _start, _end, phandel);
    }

    /// <summary>
    /// 显示数字动画
    /// </summary>
    public void ShowNumAnimator(Transform _start)
    {
        GameObject go = Instantiate(games[2]);
        go.transform.SetParent(this.transform, false);
        go.transform.position = _start.position;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        // With thisShot equal to 5, the first child's text reads "+5".
        go.transform.GetChild(0).GetComponent<Text>().text = "+" + FightingManager.I.thisShot.ToString();
        StartCoroutine(DelObj(go, 1f));
    }

    private IEnumerator DelObj(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(go);
    }
}
