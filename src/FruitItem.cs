/*
 * Drives one fruit on the board, which swings in place with DOTween. When a collider tagged
 * "knife" enters its trigger, it counts the cut on FightingManager, plays number, shard and slice
 * effects, and bumps a task counter for its fruit type. It then removes itself through the map
 * manager a frame later. Start builds the stored sequence that playRotate replays, and Init sets
 * iType and starts an endless swing for every fruit but the centre one.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FruitItem : MonoBehaviour
{
    [SerializeField]
    Image mImgFruit;

    [SerializeField]
    string mStrEffectName;

    public Sequence seq;

    public int iType;

    bool bDel = false;

    void Start()
    {
        Random.Range(0, 2);

        // _i is -1 or 1 and picks the spin direction, since int Range excludes 2.
        int _i = Random.Range(0, 2);
        if (_i == 0)
        {
            _i = -1;
        }

        seq = DOTween.Sequence();
        // The steps add +120, -120, +120, -120 and -360 degrees times _i, a net single full turn
        // back to the start angle.
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 120 * _i), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -120 * _i), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 120 * _i), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -120 * _i), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -360 * _i), 1, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
        // The sequence is built paused and kept alive so playRotate can restart it repeatedly.
        seq.Pause();
        seq.SetAutoKill(false);
    }

    public void Init(int idx, int type, int center)
    {
        // type is 1-based, while iType is the 0-based fruit index used by the slice animation and
        // the task switch below.
        iType = type - 1;
        if (idx.Equals(center))
        {
            return;
        }

        // Non-centre fruits tilt -60 degrees, then swing forever. Incremental loops add the net
        // -360 each cycle, so every cycle starts from the same visible angle.
        transform.DOLocalRotate(new Vector3(0, 0, -60), 0.4f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad).OnComplete(() =>
        {
            Sequence _seq = DOTween.Sequence();
            _seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 120), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
            _seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -120), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
            _seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 120), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
            _seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -120), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
            _seq.Append(transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad));
            _seq.SetLoops(-1, LoopType.Incremental);
        });
    }

    public void playRotate()
    {
        // A call while the spin is playing is ignored rather than restarting it midway.
        if (seq.IsPlaying())
        {
            return;
        }
        seq.Restart(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("knife"))
        {
            // bDel makes a fruit count once even if more knife triggers enter before it is
            // removed.
            if (bDel)
            {
                return;
            }
            bDel = true;

            //显示切几个动画
            FightingManager.I.thisShot += 1;
            AnimatorMgr.I.ShowNumAnimator(transform);

            //crash后 显示碎片特效
            EffectMgr.I.ShowEffect(mStrEffectName, transform, 1f);

            //切碎动画
            AnimatorMgr.I.ShowFruitAnimator(transform, iType, 0.8f);

            // DelObj removes the fruit on the next frame, not inside this trigger callback.
            StartCoroutine(DelObj());

            //切菜任务次数
            switch(iType)
            {
                case 0:
                    UserDataUtil.RefreshTask(6, 1);
                    break;
                case 1:
                    UserDataUtil.RefreshTask(11, 1);
                    break;
                case 2:
                    UserDataUtil.RefreshTask(9, 1);
                    break;
                case 3:
                    UserDataUtil.RefreshTask(8, 1);
                    break;
                case 4:
                    UserDataUtil.RefreshTask(7, 1);
                    break;
                case 5:
                    UserDataUtil.RefreshTask(10, 1);
                    break;
                case 6:
                    UserDataUtil.RefreshTask(5, 1);
                    break;
            }
        }
    }

    public IEnumerator DelObj()
    {
        yield return null;
        FightingManager.I.mapManager.DelFruit(this);
    }
}
