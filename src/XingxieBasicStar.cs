/*
 * A star object built from one XingxieInfo record. SetName(XingxieInfo) turns the record's ra and
 * dec text into degrees through UsingModels.ConvertDMSToDD, fills fixed defaults for the rest, and
 * calls the long SetName overload. That overload rebuilds MyStarInfo, derives the display name and
 * HavePedia, orients the transform through SetGPGValue, and registers the star with UsingModels.
 * The select and look-at overrides switch the collider, focus object, star model and name label on
 * and off. The VisibleOrInvisible(bool) callback keeps the label hidden while the star is selected
 * in the main view.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class XingxieBasicStar : BasicStar
{
    [HideInInspector]public BoxCollider boxCollider;
    public Transform ConstellationFoucsTransform;
    private Transform ElementStarDepth;
    private int StarIndex;
    private float BrightnessMag;
    private float pcLightYeardd = 3.26164f; // 1秒差距(pc)约为3.26光年(ly)
    public GameObject CommonStarModel;

    public string namecn;
    public float mag;
    public int index;
    public string description;
    public float ra;
    public float dec;
    public float dist;
    public int hip;
    public string pmdec;
    public string spect;
    public string hd;
    public string hr;
    
    [HideInInspector]public XingxieInfo XI;
    private GameObject UITextName;
    private const float UITextOffset = -35f;
    private SetUIPosition MySetUIElementPosition;
    private const int FontSize = 60;
    public VisibleOrInvisible MyVisibleOrInvisible;
    private bool HavePedia = false;

    /// <summary>
    /// Recreates MyStarInfo with fixed distances (default 6.5, range 4 to 14) and takes its focus
    /// transform from ConstellationFoucsTransform, which therefore has to be assigned on the prefab
    /// before SetName runs.
    /// </summary>
    void Init()
    {
        boxCollider = GetComponent<BoxCollider>();
        MyStarInfo = new StarInfo();
        MyStarInfo.DefualtDistance = 6.5f;
        MyStarInfo.MaxDistance = 14f;
        MyStarInfo.MinDistance = 4f;
        MyStarInfo.Description = "";
        MyStarInfo.InfoValue = new string[] { "" };//内涵内容
        MyStarInfo.StarFoucsTransform = ConstellationFoucsTransform;
    }

    /// <summary>
    /// The hip field becomes the display and lookup name, and ra and dec are converted from text to
    /// degrees. Every other value is a fixed default, for example mag 3 and dist 100.
    /// </summary>
    public void SetName( XingxieInfo xi)
    {
        namecn = xi.hip;
        mag = 3;
        index = 0;
        description = "";
        ra =UsingModels.ConvertDMSToDD(xi.ra,true);
        dec =UsingModels.ConvertDMSToDD(xi.dec,false);
        dist = 100;
        hip = 0;
        pmdec = "";
        spect = "";
        hd = "";
        hr = "";
        
        XI = xi;       
        SetNameInit();
    }
    
    private void SetNameInit()
    {
        SetName(namecn, mag, index,description, ra, dec,  dist,  hip, pmdec,  spect,  hd,  hr);
        // Registering under namecn lets XingxieControl.StartQueryID find this star by its hip text
        // on later queries instead of creating another.
        UsingModels.Instance.NameBasicStarDictionary.Add(namecn, this);
        UsingModels.Instance.NameUsed.Add(namecn);
    }

    /// <summary>
    /// 初始化 
    /// </summary>
    /// <param name="namecn">显示的星名</param>
    /// <param name="mag">亮度</param>
    /// <param name="index">所属星座</param>
    /// <param name="description">说明</param>
    /// <param name="ra">赤经</param>
    /// <param name="dec">赤纬</param>
    /// <param name="dist">光年</param>
    /// <param name="hip">自定义</param>
    public void SetName(string namecn, float mag, int index, string description, float ra, float dec, float dist,
        int hip, string pmdec, string spect, string hd, string hr)
    {
        Init();
        // Regex.Split always returns at least one element, so [0] exists, and only the part before
        // the first '@' is shown; HIP6548 has no '@' and is used whole.
        string[] sArray1 = Regex.Split(namecn, "@", RegexOptions.IgnoreCase);  //@ 星体名有多个
        MyStarInfo.StarName = sArray1[0];//名字

        string[] sArray = Regex.Split(sArray1[0], "、", RegexOptions.IgnoreCase);
        // HavePedia is true only when the part before the first '、' consists solely of characters
        // in U+4E00 to U+9FA5; a name like HIP6548 gives false.
        if (Regex.IsMatch(sArray[0],"^[\\u4e00-\\u9fa5]+$"))
        {
            HavePedia = true;
        }
        else
        {
            HavePedia = false;
        }
        StarIndex = index;//所属星座
        MyStarInfo.Description = description;//说明
        BrightnessMag = mag;//亮度
        MyStarInfo.InfoValue = new string[] { };
        this.ra = ra;
        this.dec = dec;
        this.dist = dist;
        // The star stays at its parent's origin with unit scale, and SetGPGValue places it on the
        // sky by rotation alone.
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        SetGPGValue();
        // Each call adds another subscription and another AllStarsList entry, so SetName runs once
        // per object.
        UsingModels.Instance.SetAllStarPosition += SetGPGValue;
        UsingModels.Instance.AllStarsList.Add(this);
    }
    

    public override float GetBrightness()
    {
        return BrightnessMag;
    }

    public override void OnClick()
    {
        MainActivity.Instance.AddOneConstellation(this);
        SetUIPositionInMainButton.Instance.AddTargetObject(ConstellationFoucsTransform.transform,
            MyStarInfo.StarName, FontSize, UITextOffset, MyVisibleOrInvisible);
    }

    /// <summary>
    /// 星体被取消选中
    /// </summary>
    public override void MainStateUnselect()
    {
        // The name label comes back only when the tracker reports the star visible; without a
        // tracker it is shown unconditionally.
        SelectedInMain = false;
      
        if (MyVisibleOrInvisible!=null)
        {
            if (MyVisibleOrInvisible.defualtState)
            {
                if (UITextName!=null)
                {
                    UITextName.SetActive(true);
                }
            }
        }
        else
        {
            if (UITextName!=null)
            {
                UITextName.SetActive(true);
            }
        }        

        boxCollider.enabled = true;
        ConstellationFoucsTransform.gameObject.SetActive(true);       
    }

    /// <summary>
    /// 星体被选中
    /// </summary>
    public override void MainStateSelect()
    {
        SelectedInMain = true;
     
        //星体名字的UI
        if (UITextName != null)
        {
            UITextName.SetActive(false);
        }

        if (MySetUIElementPosition != null)
        {
            ((SetUIPositionInMain)MySetUIElementPosition).Clear();
        }

        // The collider stays off while the star is selected, and MainStateUnselect turns it back
        // on.
        boxCollider.enabled = false;

        CommonStarModel.SetActive(true);
    }

    public override void LookAtStateSelect()
    {     
        boxCollider.enabled = false;
        CommonStarModel.SetActive(false);
    }

    public override void LookAtStateUnselect()
    {
        boxCollider.enabled = false;
        // Hides the whole focus object; MainStateUnselect is what shows it again.
        ConstellationFoucsTransform.gameObject.SetActive(false);
    }

    public override void SetCommonStarLookAt()
    {
        CommonStarParent.Instance.ShowCommonStar(MyStarInfo.StarFoucsTransform);
    }

    public override void SetCommonStarMain()
    {
        CommonStarParent.Instance.HideCommonStar();
    }

    public override bool IsShowFocusStar()
    {
        return true;
    }

    public override float GetFocusOffset()
    {
        return 0;
    }

    public override Sprite GetSearchUIIcon()
    {
        return UsingModels.Instance.GetSearchIremIconMain();
    }

    public override int GetStarType()
    {
        return (int) StarType.星体;
    }

    public override void SetElementStarDepth(Transform trans)
    {
        ElementStarDepth = trans;
    }

    public override Transform GetElementStarDepth()
    {
        return ElementStarDepth;
    }

    public override int GetStarBelongConstellationIndex()
    {
        return StarIndex;
    }

    public void SetGPGValue()
    {        
        // Recomputes the rotation from the GetGPS position and this star's ra, dec and dist. It
        // also runs whenever UsingModels invokes SetAllStarPosition.
        transform.localEulerAngles = CelestialCoordinates.CalculateWorldCoordinates(GetGPS.longitude, GetGPS.latitude, ra, dec, dist);
    }

    void CreateOneselfNameUI()
    {
        UITextName = Instantiate(UsingModels.Instance.StarNameUIInMain);
        MySetUIElementPosition = UITextName.GetComponent<SetUIPosition>();
        MySetUIElementPosition.AddTargetObject(ConstellationFoucsTransform.transform, MyStarInfo.StarName, FontSize,
            UITextOffset);
        ((SetUIPositionInMain)MySetUIElementPosition).onClickDelegate = OnClick;
        MySetUIElementPosition.ColliderLevel = GetConlliderLevel();
        MySetUIElementPosition.TextInfo.color=new Color(1,0.9f,0.9f,1);
        UITextName.transform.SetParent(MainActivity.Instance.PanelMainUIName);
        UITextName.GetComponent<RectTransform>().anchoredPosition = Vector2.one*10000;
        UITextName.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
        UITextName.GetComponent<RectTransform>().localScale = Vector3.one;
        MyVisibleOrInvisible.VisibleOrInvisibleDelegete=VisibleOrInvisible;
        Invoke("SetUITextNameStateFirst",0.2f);
    }

    void SetUITextNameStateFirst()
    {
        if (UITextName!=null&&MyVisibleOrInvisible!=null)
        {
            UITextName.SetActive(MyVisibleOrInvisible.defualtState);
        }
    }

    void Visible()
    {
        if (UITextName!=null)
        {
            if (!SelectedInMain)
            {
                UITextName.SetActive(true);
            }
        }
    }

    void Invisible()
    {
        if (UITextName!=null)
        {
            UITextName.SetActive(false);
        }
    }

    /// <summary>
    /// A star that becomes visible shows its label only when it isn't selected in the main view;
    /// becoming invisible always hides the label.
    /// </summary>
    void VisibleOrInvisible(bool b)
    {
        if (UITextName!=null)
        {
            if (b)
            {
                if (!SelectedInMain)
                {
                    UITextName.SetActive(true);
                }
            }
            else
            {
                UITextName.SetActive(b);
            }          
        }
    }

    public override float GetConlliderLevel()
    {
        // A lower BrightnessMag yields a higher level. The mag of 3 set by SetName(XingxieInfo)
        // gives -100 - 3 = -103, and a mag of 1 would give -101.
        return -100-BrightnessMag;
    }

    public override float GetDist()
    {
        return dist;
    }

    public override string GetARModelName()
    {
        return "ARModel/ARModelCommonStar";
    }

    public override bool IsHavePedia()
    {
        return HavePedia;
    }

 

    public override bool IsXingxie()
    {
        return true;
    }

    public override bool IsHaveInfoValue()
    {
        return false;
    }
}
