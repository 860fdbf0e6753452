using UnityEngine;

/// <summary>
/// Holds the AR camera; the AR session itself is the device's.
/// </summary>
public class HuaweiARControl : MonoBehaviour
{
    public static HuaweiARControl Instance;
    public Camera CameraHuaweiAR;

    void Awake()
    {
        Instance = this;
    }
}
