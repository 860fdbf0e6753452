using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel that unlocks a paid feature after a rewarded ad; the caller is resumed by name
/// through SendMessage, as AlertDirection does.
/// </summary>
public class FreeExperience : MonoBehaviour
{
    public static FreeExperience Instance;
    public GameObject FreeExperienceUI;
    public RawImage RawImageIcon;
    public Text TextTitle;
    public Text TextContent;
    GameObject callback;
    string Method;
    string Key;

    void Awake()
    {
        Instance = this;
    }

    public void AlertImage(Texture icon, string title, string text, GameObject callback, string Method, string key)
    {
        RawImageIcon.texture = icon;
        TextTitle.text = title;
        TextContent.text = text;
        this.callback = callback;
        this.Method = Method;
        Key = key;
        FreeExperienceUI.SetActive(true);
    }

    /// <summary>
    /// The watch-ad button; only a completed ad unlocks.
    /// </summary>
    public void WatchAd()
    {
        RewardedAd.Show(Key, OnRewarded);
    }

    void OnRewarded()
    {
        FreeExperienceUI.SetActive(false);
        callback.SendMessage(Method);
    }

    public void Close()
    {
        FreeExperienceUI.SetActive(false);
    }
}
