/*
 * Shows the device camera feed on a background plane. StartCamera asks an Android helper to check
 * camera permission, orients the plane and starts a coroutine that opens the first camera. Update
 * keeps assigning that texture to the material while Draw is set. StopCamera hides the plane and
 * stops the texture. SetDisplayGeometry, also subscribed to display-geometry updates, rotates and
 * scales the plane for each orientation.
 */
using UnityEngine;
using System.Collections;

public class BackgroundCamera : MonoBehaviour
{
    public Material BackgroundMaterial;
    public GameObject BackPlan;
    [HideInInspector]
    public WebCamTexture webTex;
    public string deviceName;
    /// <summary>
    /// True only once a camera texture is playing. It keeps StartCamera from starting a second
    /// coroutine, and a second coroutine still waiting on the prompt from making another texture.
    /// </summary>
    bool Draw = false;

    void Start()
    {
        DisplayGeometry.UpdateDiaplayGeometry += SetDisplayGeometry;
    }

    public void StartCamera()
    {
        AndroidJavaClass myPermision = new AndroidJavaClass("com.jalrovio.androidutils.PermisionUtils");
        // The permission check runs on every call, even when a camera is already drawing.
        myPermision.CallStatic("verifyCameraPermission");

        if (!Draw)
        {
            SetDisplayGeometry(Screen.orientation);
            StartCoroutine(CallCamera());
        }
    }

    public void StopCamera()
    {
        BackPlan.SetActive(false);
        if (webTex != null && webTex.isPlaying)
        {
            webTex.Stop();
        }

        // Clearing the flag lets the next StartCamera start a fresh coroutine and texture.
        Draw = false;
    }

    void Update()
    {
        if (webTex != null && Draw)
        {
            BackgroundMaterial.mainTexture = webTex;
        }
    }

    IEnumerator CallCamera()
    {
        // The coroutine waits for the authorization prompt to finish. If access is denied or no
        // camera exists, no texture is made, but the plane is still shown below.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length > 0 && !Draw)
            {
                deviceName = devices[0].name;
                // The screen size and 50 fps are requested values. The device may choose a
                // different resolution or frame rate.
                webTex = new WebCamTexture(deviceName, Screen.width, Screen.height, 50);
                webTex.Play();
                Draw = true;
            }
        }
        BackPlan.SetActive(true);
    }


    public void SetDisplayGeometry(ScreenOrientation so)
    {
        // R is height over width. In landscape at 1080 by 1920, R is 0.5625, so X scales to about
        // 1022 against Z 575. In portrait at 1920 by 1080, R is about 1.778, so Z scales to about
        // 323 against X 575.
        float R = (float)Screen.height / Screen.width;
        // Orientations other than these four leave the plane's rotation and scale unchanged.
        switch (so)
        {
            case ScreenOrientation.LandscapeLeft:
                BackPlan.transform.localEulerAngles = new Vector3(90, 180, 0);
                BackPlan.transform.localScale = new Vector3(575f / R, 1, 575);
                break;
            case ScreenOrientation.LandscapeRight:
                BackPlan.transform.localEulerAngles = new Vector3(-90, 0, 0);
                BackPlan.transform.localScale = new Vector3(575f / R, 1, 575);
                break;
            case ScreenOrientation.Portrait:
                BackPlan.transform.localEulerAngles = new Vector3(0, -90, 90);
                BackPlan.transform.localScale = new Vector3(575, 1, 575f / R);
                break;
            case ScreenOrientation.PortraitUpsideDown:
                BackPlan.transform.localEulerAngles = new Vector3(0, 90, -90);
                BackPlan.transform.localScale = new Vector3(575, 1, 575f / R);
                break;
        }
    }

}
