/*
 * A prompt that can be turned off for good. ShowAlertUI shows the panel and stores a target object
 * and a method name. ToDirection hides the panel and calls that method on the target by
 * SendMessage. The "never show" choice is kept in PlayerPrefs and read back by IsShowAlert.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertDirection : MonoBehaviour
{


    public static AlertDirection Instance;
    public GameObject AlertDirectionUI;
    public Toggle ToggleNeverShow;
    GameObject callback;
    string Method;

    public static bool IsShowAlert()
    {
        // A missing key reads as 0, so the alert counts as shown until the toggle has been saved
        // once.
        return PlayerPrefs.GetInt("NeverShowAlertDirection", 0) == 0;
    }



    void Start()
    {
        Instance = this;
    }

    public void ShowAlertUI(GameObject callback, string Method)
    {
        ShowHideFreeExperienceHint(true);
        this.callback = callback;
        this.Method = Method;
    }

    public void ToDirection()
    {
        if (ToggleNeverShow.isOn) PlayerPrefs.SetInt("NeverShowAlertDirection", 1);
        ShowHideFreeExperienceHint(false);
        // callback is null until ShowAlertUI has run, so this call needs that one first.
        callback.SendMessage(Method);
    }

    public void ShowHideFreeExperienceHint(bool b)
    {
        AlertDirectionUI.SetActive(b);
    }
}
