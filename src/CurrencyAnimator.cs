/*
 * Plays the currency fly effect. Play first gives every image the sprite for the requested type.
 * FlyToTarget then spreads the images to their scatter points, pauses, sends them all to the
 * target and runs the callback about 1 second after that last move starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyAnimator : MonoBehaviour
{
    [SerializeField]
    private List<Image> mImgs;
    [SerializeField]
    private List<Transform> mTfs;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private AnimationCurve animationCurve;
    [SerializeField]
    private AnimationCurve animationCurve1;
    [SerializeField]
    private List<Sprite> sprites;

    public void Play(int type, Transform tfStart, Transform tfEnd, Action action = null)
    {
        for (int i = 0; i < mImgs.Count; i++)
        {
            // type indexes sprites directly, so it must be below sprites.Count.
            mImgs[i].overrideSprite = sprites[type];
        }

        StartCoroutine(FlyToTarget(tfStart, tfEnd, action));
    }
    
    IEnumerator FlyToTarget(Transform tfStart, Transform tfEnd, Action action = null)
    {
        // Each image moves to the scatter point with the same index, so mTfs needs at least as
        // many entries as mImgs. The 0.08 second wait staggers the starts.
        for (int i = 0; i < mImgs.Count; i++)
        {
            mImgs[i].transform.DOMove(mTfs[i].position, 0.18f).SetEase(animationCurve);
            yield return new WaitForSeconds(0.08f);
        }

        yield return new WaitForSeconds(0.5f);
        
        for (int i = 0; i < mImgs.Count; i++)
        {
            mImgs[i].transform.DOMove(tfEnd.position, 0.8f).SetEase(animationCurve);
        }
        
        // Waits past the 0.8 second move so the callback fires after the images have arrived.
        yield return new WaitForSeconds(1f);
        action?.Invoke();
    }
}
