/*
 * Moves the knife between idle and a throw. Shoot hands the transform from the Animator to two
 * DOTween tweens, and ResetPositin hands it back. The main knife also calls
 * FightingManager.Settlement 0.6 seconds into the 0.8-second rise.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;


public class Knife : MonoBehaviour
{
    [SerializeField]
    Animator animator;

    Tween t;
    Tween t1;
    bool bCanShoot = true;


    void Start()
    {
        
    }    
    

    public void Shoot(bool bMain = true)
    {
        FightingManager.I.thisShot = 0;
        bCanShoot = false;
        animator.SetBool("bMove", false);
        // Disabling the Animator stops it from overwriting the tweened position and rotation.
        animator.enabled = false;

        t = transform.DOLocalMoveY(1500, 0.8f);
        // -2880 degrees over 1.6 seconds is eight full turns, still spinning after the rise ends.
        t1 = transform.DOBlendableRotateBy(new Vector3(0, 0, -720 * 4), 0.8f * 2);        

        if(bMain)
        {
            StartCoroutine(enumeratorReset());
        }
    }

    IEnumerator enumeratorReset()
    {
        yield return new WaitForSeconds(0.6f);
        FightingManager.I.Settlement();
    }    


    /// <summary>
    /// Pauses the flight tweens rather than killing them.
    /// </summary>
    public void ResetPositin(float posx = 0)
    {
        bCanShoot = true;
        t?.Pause();
        t1?.Pause();
        transform.localPosition  = new Vector3(posx , 0 , 0);
        transform.localRotation = Quaternion.identity;
        animator.SetBool("bMove", true);
        animator.enabled = true;
    }
}
