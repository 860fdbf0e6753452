/*
 * Makes a scan marker follow the AR camera's rotation and pulse its uniform scale between about
 * 0.8 and 1.2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScanningGround : MonoBehaviour
{
    public RectTransform TargetRectTransform;
    bool pingpong = false;
    // Update is called once per frame
    void Update()
    {
        // Adds 90 degrees to the camera's x angle and maps its y angle onto the marker's z axis.
        TargetRectTransform.localEulerAngles = new Vector3(HuaweiARControl.Instance.CameraHuaweiAR.transform.eulerAngles.x + 90, 0, HuaweiARControl.Instance.CameraHuaweiAR.transform.eulerAngles.y);
        if (pingpong)
        {
            TargetRectTransform.localScale += Vector3.one * Time.deltaTime * 0.4f;
        }
        else
        {
            TargetRectTransform.localScale -= Vector3.one * Time.deltaTime * 0.4f;
        }
        // At 0.4 per second, a swing between the thresholds takes about one second. Only x is
        // checked because all axes change together.
        if (TargetRectTransform.localScale.x < 0.8f)
        {
            pingpong = true;
        }
        if (TargetRectTransform.localScale.x > 1.2f)
        {
            pingpong = false;
        }
    }
}
