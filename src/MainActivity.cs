using UnityEngine;

/// <summary>
/// The main scene: the selected star, the brightness filter and the gyro view.
/// </summary>
public class MainActivity : MonoBehaviour
{
    public static MainActivity Instance;
    public Canvas MyCanvas;
    public Transform PanelMainUIName;
    public LayersSettingUI MyLayersSettingUI;
    BasicStar SelectedStar;

    /// <summary>
    /// Magnitudes at the bottom and the top of the layer bar; brighter stars have lower values.
    /// </summary>
    const float BrightestMag = -1.5f;
    const float FaintestMag = 6.5f;

    void Awake()
    {
        Instance = this;
    }

    public void AddOneConstellation(BasicStar star)
    {
        if (SelectedStar != null)
            SelectedStar.MainStateUnselect();
        SelectedStar = star;
        star.MainStateSelect();
    }

    /// <summary>
    /// 0..1 from the layer bar sets the faintest magnitude shown, up to 6.5 (every star seen by eye).
    /// A star with no brightness (-100) is below every limit, so it always shows.
    /// </summary>
    public void UpdateStarBrightnessInGyro(float value)
    {
        float faintestShown = BrightestMag + (FaintestMag - BrightestMag) * value;
        foreach (BasicStar star in UsingModels.Instance.AllStarsList)
        {
            star.gameObject.SetActive(star.GetBrightness() <= faintestShown);
        }
    }

    /// <summary>
    /// Turns the gyro view on or off; the layer bar works only in it.
    /// </summary>
    public void ChangeGyroState()
    {
        Input.gyro.enabled = !Input.gyro.enabled;
        LayersSettingUI.InSetTimeState = Input.gyro.enabled;
        if (Input.gyro.enabled)
            MyLayersSettingUI.StartInit();
    }
}
