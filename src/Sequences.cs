using DG.Tweening;
using UnityEngine;


//部分：DOTween序列
//1.创建一个后续要对其进行动画化的Capsule对象
//2.添加Sequences脚本
//3.将Capsule的transform连接到我们脚本中公开的Target变量。
public class Sequences : MonoBehaviour
{

    public Transform target;

    void Start()
    {

        //序列
        Sequence seq = DOTween.Sequence();
        //Append(Tween t):将tween添加至序列结束处 Y方向移动到2 持续1s
        seq.Append(target.DOMoveY(2, 1, false)); 
        //Join向上走的过程中旋转 RotateMode0绕Y轴转 1s完成
        seq.Join(target.DORotate(new Vector3(0, 135, 0), 1, RotateMode.Fast));
        //Y轴挤压 在1s内运动0.2的距离 比如运动xm 真正运动的距离为0.2x m
        seq.Append(target.DOScaleY(0.2f, 1));

        //将tween插入到序列的0s处
        seq.Insert(0, target.DOMoveX(4, seq.Duration(true)).SetRelative());

        //循环动画
        seq.SetLoops(4, LoopType.Yoyo);
    }
}
