/*
 * Base class for selectable sky objects. It holds a StarInfo record and a selection flag, and
 * declares many virtual hooks that by default do nothing or report a feature as absent, so each
 * subclass overrides only what it supports. It also provides shared helpers: a UI raycast test at
 * a screen point, degree-minute-second text for the transform's azimuth and altitude, and an AR
 * model path built from the English name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class BasicStar : MonoBehaviour
{
    /// <summary>
    /// Filled in by subclasses, which is why every field stays null or zero until a subclass sets
    /// it.
    /// </summary>
    public struct StarInfo
    {
        public string StarName;
        public string ENName;
        public Transform StarFoucsTransform;
        public float DefualtDistance;
        public float MaxDistance;
        public float MinDistance;
        public string Description;
        public string[] InfoValue;
        public string Astrology;
        public string Myth;
        public string Custom;
    }


    public StarInfo MyStarInfo;
    [HideInInspector]
    public bool SelectedInMain = false;


    public virtual void EnterViewCenter() { }
    public virtual void ExitViewCenter() { }
    public virtual void MainStateUnselect()
    {
        SelectedInMain = false;
    }
    public virtual void MainStateSelect()
    {
        SelectedInMain = true;
    }
    public virtual void LookAtStateSelect() { }
    public virtual void LookAtStateUnselect() { }
    public virtual void SetPanelLookAtState(PanelLookAt.UIState pluis) { }
    public virtual Vector3 GetAnimatorDefualtRotate() { return Vector3.zero; }
    public virtual int GetStarCount() { return 0; }
    public virtual GameObject GetStarAnimator() { return null; }
    public virtual float GetFocusOffset() { return 0; }
    public virtual void SetElementStarDepth(Transform trans) { }
    public virtual Transform GetElementStarDepth() { return null; }
    public virtual float GetBrightness() { return -100; }
    public virtual void SetMaterialLookAt() { }
    public virtual void SetMaterialMain() { }
    public virtual void SetCommonStarLookAt() { }
    public virtual void SetCommonStarMain() { }
    public virtual void CreateStarsNameUI() { }
    public virtual void ShowStarsNameUI() { }
    public virtual void HideStarNameUI() { }
    public virtual void DeleteStarNameUI() { }
    public virtual bool IsShowFocusStar() { return false; }
    public virtual bool IsHaveInfoValue() { return true; }
    public virtual bool IsHaveAnimator() { return false; }
    public virtual bool IsHaveAstrology() { return false; }
    public virtual bool IsHaveMyth() { return false; }
    public virtual bool IsHaveCustom() { return false; }
    public virtual bool IsHaveMoonPhase() { return false; }
    public virtual bool IsHavePedia() { return false; }
    public virtual bool IsHaveSolarSystem() { return false; }
    public virtual bool ClickSoundOrStarsSound() { return true; }
    public virtual Sprite GetSearchUIIcon() { return UsingModels.Instance.GetSearchIremIconMain(); }
    public virtual int GetStarType() { return 0; }


    /// <summary>
    /// Returns true when any raycaster under the current EventSystem hits something at the point,
    /// such as a UI element. It needs EventSystem.current to be non-null.
    /// </summary>
    public bool IsPointerOverGameObject(Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public virtual bool IsConstellation() { return false; }
    public virtual int GetStarBelongConstellationIndex() { return 0; }
    public virtual int GetConstellationIndex() { return 0; }

    public virtual float GetConlliderLevel() { return -110f; }

    public virtual void OnClick() { }
    public virtual void ShowBigStar() { }
    public virtual void HideBigStar() { }
    public virtual float GetDist() { return 0; }

    /// <summary>
    /// The result is a Resources path. For example, ENName "Xyz" gives "ARModel/ARModelXyz".
    /// </summary>
    public virtual string GetARModelName() { return "ARModel/ARModel" + MyStarInfo.ENName; }

    public virtual void InitMeshEulerAngles() { }
    public virtual void SetMeshEulerAnglesBefitting() { }

    public virtual string GetAzimuth()
    {
        // The Y Euler angle is in the 0–360 range, and since it is not treated as an altitude it
        // is always printed with "+".
        return SwitchAngleFormat(transform.eulerAngles.y, false);
    }

    public virtual string GetAltitude()
    {
        return SwitchAngleFormat(transform.eulerAngles.x, true);
    }

    /// <summary>
    /// Prints degrees, arc-minutes and arc-seconds. For example, 12.5 gives "+12°30′00′′", and an
    /// altitude of 350 gives "-10°00′00′′".
    /// </summary>
    public string SwitchAngleFormat(float angle, bool isAltitude)
    {
        string sign = "+";

        // Only altitude is folded. Angles from 270 up are mirrored to their distance below 360,
        // and angles from 90 to under 270 are printed as they are.
        if (isAltitude && angle >= 270)
        {
            angle = 360 - angle;
            sign = "-";
        }

        string degree = ((int)angle).ToString();

        string min;
        // Minutes are the fractional degrees times 60, truncated. For example, 45.26 gives 2715 −
        // 2700 = 15. A value of zero or less prints "00", and a single digit gets a leading zero.
        int temp = (int)(angle * 60) - (int)angle * 60;
        if (temp < 10)
            if (temp <= 0)
                min = "00";
            else
                min = "0" + temp;
        else
            min = temp.ToString();


        string sec;
        // Seconds are the total arc-seconds minus whole minutes times 60. For 45.26 this gives
        // about 36, padded the same way as minutes.
        temp = (int)(angle * 3600) - (int)(angle * 60) * 60;
        if (temp < 10)
            if (temp <= 0)
                sec = "00";
            else
                sec = "0" + temp;
        else
            sec = temp.ToString();

        return sign + degree + "°" + min + "′" + sec + "′′";
    }

    public virtual string[] GetRightAscensionDeclination()
    {
        return null;
    }

    public virtual bool IsXingxie()
    {
        return false;
    }

}
