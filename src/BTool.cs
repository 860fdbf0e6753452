using UnityEngine;

/// <summary>
/// Tweens a transform's local position or rotation over some seconds, one frame at a time; a new
/// tween of the same kind on a transform replaces the running one.
/// </summary>
public class BTool : MonoBehaviour
{
    bool IsRotate;
    Vector3 FromPosition, ToPosition;
    Quaternion FromRotation, ToRotation;
    float Duration, Elapsed;

    public static void Move(Transform target, Vector3 localPosition, float seconds)
    {
        BTool tween = Tween(target, false, seconds);
        tween.FromPosition = target.localPosition;
        tween.ToPosition = localPosition;
    }

    public static void Rotate(Transform target, Vector3 localEulerAngles, float seconds)
    {
        BTool tween = Tween(target, true, seconds);
        tween.FromRotation = target.localRotation;
        tween.ToRotation = Quaternion.Euler(localEulerAngles);
    }

    static BTool Tween(Transform target, bool isRotate, float seconds)
    {
        foreach (BTool running in target.gameObject.GetComponents<BTool>())
        {
            if (running.IsRotate == isRotate)
                Destroy(running);
        }
        BTool tween = target.gameObject.AddComponent<BTool>();
        tween.IsRotate = isRotate;
        tween.Duration = seconds;
        return tween;
    }

    void Update()
    {
        Elapsed += Time.deltaTime;
        float t = Duration > 0 ? Mathf.Clamp01(Elapsed / Duration) : 1;
        if (IsRotate)
            transform.localRotation = Quaternion.Slerp(FromRotation, ToRotation, t);
        else
            transform.localPosition = Vector3.Lerp(FromPosition, ToPosition, t);
        if (t >= 1)
            Destroy(this);
    }
}
