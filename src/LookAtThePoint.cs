/*
 * Turns this object to face another instance's TargetPoint position.
 */
using HuaweiARUnityPlugin;
using Unity.XR.Huawei;
using UnityEngine;

public class LookAtThePoint : MonoBehaviour
{
    public Transform TargetPoint;

    public void LookAtTarget(LookAtThePoint target)
    {
        transform.LookAt(target.TargetPoint.position);
    }
}
