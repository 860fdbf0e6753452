/*
 * Calls BTool.Move on this transform with point and 5, waits time seconds, then sets the
 * animator's "anim" bool to true once.
 */
using UnityEngine;
using System.Collections;

public class WalkStop24Term : MonoBehaviour
{
    public Animator animator;
    public float time;
    public Vector3 point;
    IEnumerator Start()
    {
        BTool.Move(transform, point, 5);
        yield return new WaitForSeconds(time);
        animator.SetBool("anim", true);
    }
}
