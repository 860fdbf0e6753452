/*
 * Runs a vertical fill bar that sets star brightness through MainActivity while the user drags.
 * StartInit fills the bar, sizes it for the current orientation and keeps UpdateUI subscribed to
 * DisplayGeometry changes. Update moves the fill only while both static flags InSetTimeState and
 * SettingTime are true. StartSettingLayer sets SettingTime for VIP users or during a free window
 * stored in PlayerPrefs. Otherwise it shows a prompt that receives the name ConsumeFree, the
 * method that opens that window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Unity.XR.Huawei;

public class LayersSettingUI : MonoBehaviour
{
    public RectTransform RectTransformLayersSetUI;
    public Image ImageFillAmount;
    float FillAmountValue;

    public static bool InSetTimeState = false;
    public static bool SettingTime = false;

    public RectTransform RectTransformFillAmount;
    public RectTransform RectTransformFillAmountBG;

    const float HUAWEIP20SCREENWIDTH = 1080f;
    const float HUAWEIP20SCREENHEIGHT = 2244f;

    public void StartInit()
    {
        FillAmountValue = 1;
        ImageFillAmount.fillAmount = FillAmountValue;
        RectTransformLayersSetUI.localScale = Vector3.one;
        UpdateUI(Screen.orientation);
        // Drops the earlier subscription first, so repeated calls keep one.
        DisplayGeometry.UpdateDiaplayGeometry -= UpdateUI;
        DisplayGeometry.UpdateDiaplayGeometry += UpdateUI;
    }

    private void UpdateUI(ScreenOrientation so)
    {
        switch (so)
        {
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
                // Screen sizes are ints, so the division truncates: 250*2244/1080 gives 519 on a
                // 1080x2244 portrait screen. Orientations not listed leave the sizes unchanged.
                RectTransformFillAmount.sizeDelta = new Vector2(45, 250 * Screen.height / Screen.width);
                RectTransformFillAmountBG.sizeDelta = new Vector2(45, 250 * Screen.height / Screen.width);
                break;
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
                // In landscape on the same screen, 500*1080/2244 gives 240.
                RectTransformFillAmount.sizeDelta = new Vector2(45, 500 * Screen.height / Screen.width);
                RectTransformFillAmountBG.sizeDelta = new Vector2(45, 500 * Screen.height / Screen.width);
                break;
        }
    }

    void Update()
    {
        if (InSetTimeState)
        {
            // Releasing the mouse ends dragging even without touch input.
            if (Input.GetMouseButtonUp(0))
            {
                SettingTime = false;
            }

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    SettingTime = false;
                }
                // A touch that has ended, or a drag never started by StartSettingLayer, stops here
                // before the fill changes.
                if (!SettingTime) return;
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    // Scaling by 2244/Screen.height makes the factor 1 on a 2244-pixel-high
                    // screen, where an axis value of 10 adds 0.1.
                    FillAmountValue += Input.GetAxis("Mouse Y") * HUAWEIP20SCREENHEIGHT / Screen.height * 0.01f;

                    // The fill amount and brightness stay within 0..1.
                    FillAmountValue = Mathf.Clamp(FillAmountValue, 0, 1);
                    ImageFillAmount.fillAmount = FillAmountValue;
                    MainActivity.Instance.UpdateStarBrightnessInGyro(FillAmountValue);
                }
            }
        }
    }

    //스케일 가운데 가시성을 조절하는 버튼을 누르면--------------------------------------------
    public void StartSettingLayer()
    {
        if (Payment.IsVIPUser || IsFreeSettingLayer())
        {
            SettingTime = true;
        }
        else
        {
            FreeExperience.Instance.AlertImage(TextureLayerIcon, "解锁可视星体调节", "解锁后即可控制不同亮度星星的显示与隐藏。观看广告可以免费体验！", this.gameObject, "ConsumeFree", "starlayer");
        }
    }


    public Texture TextureLayerIcon;
    public void ConsumeFree() {
        // Only year, month and day are stored, so the window ends at midnight starting the day
        // after tomorrow's date is read.
        DateTime tomorrow = DateTime.Now.AddDays(1);
        PlayerPrefs.SetInt("NextYearLayer", tomorrow.Year);
        PlayerPrefs.SetInt("NextMouthLayer", tomorrow.Month);
        PlayerPrefs.SetInt("NextDayLayer", tomorrow.Day);
    }
    public bool IsFreeSettingLayer() {
        // With nothing stored, the date defaults to 1970-01-01, which is already past, so no free
        // use is granted.
        int Year = PlayerPrefs.GetInt("NextYearLayer", 1970);
        int Month = PlayerPrefs.GetInt("NextMouthLayer", 1);
        int Day = PlayerPrefs.GetInt("NextDayLayer", 1);
        DateTime Time = new DateTime(Year, Month, Day);
        // Each use inside the window also pushes its end to the next day.
        if (System.DateTime.Compare(System.DateTime.Now, Time) < 0) {
            ConsumeFree();
            return true;
        }
        return false;
    }
}
