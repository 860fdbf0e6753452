using UnityEngine;

/// <summary>
/// On the main camera: turns the view to a star.
/// </summary>
public class ViewCameraController : MonoBehaviour
{
    public static ViewCameraController Instance;
    [HideInInspector]
    public Transform myTransform;
    const float LookAtTime = 1f;

    void Awake()
    {
        Instance = this;
        myTransform = transform;
    }

    public void LookAtTargetXingxie(BasicStar star)
    {
        Vector3 direction = star.MyStarInfo.StarFoucsTransform.position - myTransform.position;
        BTool.Rotate(myTransform, Quaternion.LookRotation(direction).eulerAngles, LookAtTime);
    }
}
