using DG.Tweening;
using UnityEngine;


//部分：DOTween基础 
//1.创建了 Cube 和一个 Capsule 对象
//2.添加 Basics 脚本
//3.将 Cube Capsule 拖拽了脚本中公开的 cubeA cubeB
public class Basics : MonoBehaviour
{
    public Transform cubeA, cubeB;

    void Start()
    {
        //初始化DOTween
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        //Yoyo循环 当前对象坐标在原坐标之前加（-2，2，0）坐标--这个加是相对于DOMove开始前的值来的
        cubeA.DOMove(new Vector3(-2, 2, 0), 1, false).SetRelative().SetLoops(-1, LoopType.Yoyo);

        //物体B【等价于A】
        //当前对象坐标在原坐标之前加（-2，2，0）坐标
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
