/*
 * Sets the animator's "anim" bool true for timeInit seconds, then false for timeWait seconds, and
 * repeats this for as long as the object exists.
 */
using UnityEngine;
using System.Collections;

public class AnimationSoundAlign : MonoBehaviour
{
    public Animator animator;
    public float timeInit;
    public float timeWait;
    IEnumerator Start()
    {

        while (true)
        {
            animator.SetBool("anim", true);
            yield return new WaitForSeconds(timeInit);
            animator.SetBool("anim", false);
            yield return new WaitForSeconds(timeWait);
        }
    }
}
