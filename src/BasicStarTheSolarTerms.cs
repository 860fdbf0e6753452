/*
 * A solar-term marker in the sky. At Start it reads its names by SolarTermIndex, registers in the
 * shared star list, adds a visibility tracker and a clickable name label, and places itself from
 * ra, dec and the GPS position. It places itself again each time the shared position update fires.
 * The selection hooks switch the label, the AR model and the collider between the main and look-at
 * states, and the AR mesh is loaded from Resources only on first use.
 */
using UnityEngine;
using LitJson;

public class BasicStarTheSolarTerms : BasicStar
{
    string SolarTermName;
    /// <summary>
    /// Base distances. InitDataSupplement scales them by ModelSize/10, so ModelSize 20 gives a
    /// default of 200, a maximum of 300 and a minimum of 120.
    /// </summary>
    float DefualtDistance = 100;
    float MaxDistance = 150;
    float MinDistance = 60;
    public Transform NodeFoucs;
    public GameObject VisibleModel;
    GameObject visibleMesh;
    /// <summary>
    /// On first access this instantiates the prefab at GetARModelName under VisibleModel with
    /// identity local position, rotation and scale. If the prefab has an ARDiscovery component,
    /// that component is asked to remove its script and keep the mesh.
    /// </summary>
    GameObject VisibleMesh
    {
        get
        {
            if (visibleMesh == null)
            {
                visibleMesh = Instantiate(Resources.Load(GetARModelName())) as GameObject;
                visibleMesh.transform.SetParent(VisibleModel.transform);
                visibleMesh.transform.localPosition = Vector3.zero;
                visibleMesh.transform.localEulerAngles = Vector3.zero;
                visibleMesh.transform.localScale = Vector3.one;
                ARDiscovery script = visibleMesh.GetComponent<ARDiscovery>();
                if (script != null)
                    script.DestroryScriptRetainMesh();
            }
            return visibleMesh;
        }
    }
    public float ModelSize;
    [HideInInspector]
    public BoxCollider boxCollider;
    public float ra;
    public float dec;
    AudioSource MyAudioSource;
    GameObject UITextName;
    SetUIPositionInMain MySetUIElementPosition;
    const int FontSize = 40;
    VisibleOrInvisible MyVisibleOrInvisible;
    public int SolarTermIndex;
    bool HaveCustom;


    /// <summary>
    /// The order of these steps matters. InitData sets StarName before CreateOneselfNameUI uses it,
    /// and CreatVisible adds the tracker that the name UI binds its delegate to.
    /// </summary>
    void Start()
    {
        InitData();
        CreatVisible();
        InitDataSupplement();
        CreateOneselfNameUI();
        UpdatePosition();
        UsingModels.Instance.SetAllStarPosition += UpdatePosition;
        MyAudioSource = GetComponent<AudioSource>();
        NodeFoucs.gameObject.layer = 1;
    }

    void InitData()
    {
        MyStarInfo = new StarInfo();
        // The same index selects both names, and through GetConlliderLevel and GetARModelName it
        // also sets the collider level and the model path.
        SolarTermName = UsingModels.TheSolarTermsCNNames[SolarTermIndex];
        MyStarInfo.StarName = UsingModels.TheSolarTermsCNNames[SolarTermIndex];
        MyStarInfo.ENName = UsingModels.TheSolarTermsEnNames[SolarTermIndex];
        UsingModels.Instance.AllStarsList.Add(this);
        VisibleModel.SetActive(false);
    }

    void InitDataSupplement()
    {
        boxCollider = GetComponent<BoxCollider>();
        MyStarInfo.StarFoucsTransform = NodeFoucs;
        MyStarInfo.DefualtDistance = DefualtDistance * ModelSize / 10;
        MyStarInfo.MaxDistance = MaxDistance * ModelSize / 10;
        MyStarInfo.MinDistance = MinDistance * ModelSize / 10;
        // The Chinese name has to be a key in the GetSolarTermsInfo dictionary, otherwise this
        // lookup throws KeyNotFoundException.
        MyStarInfo.Description = GetSolarTermsInfo.Instance.myDictionary[SolarTermName].descript;
        MyStarInfo.Custom = GetSolarTermsInfo.Instance.myDictionary[SolarTermName].custom;
        HaveCustom = true;
    }

    /// <summary>
    /// When selected in the main view, the label is hidden and its position tracking is cleared,
    /// the AR model is hidden, and the collider is turned off.
    /// </summary>
    public override void MainStateSelect()
    {
        SelectedInMain = true;
        UITextName.SetActive(false);
        if (MySetUIElementPosition != null)
            MySetUIElementPosition.Clear();

        VisibleModel.SetActive(false);
        boxCollider.enabled = false;
    }

    /// <summary>
    /// The label comes back only if the tracker's defualtState is true, or if there is no tracker
    /// at all.
    /// </summary>
    public override void MainStateUnselect()
    {
        SelectedInMain = false;
        if (MyVisibleOrInvisible != null)
        {
            if (MyVisibleOrInvisible.defualtState)
                UITextName.SetActive(true);
        }
        else
            UITextName.SetActive(true);

        VisibleModel.SetActive(false);
        boxCollider.enabled = true;
    }

    public override void LookAtStateSelect()
    {
        VisibleModel.SetActive(true);
        boxCollider.enabled = false;
    }

    /// <summary>
    /// The collider stays off in both look-at states. Only MainStateUnselect turns it back on.
    /// </summary>
    public override void LookAtStateUnselect()
    {
        VisibleModel.SetActive(false);
        boxCollider.enabled = false;
    }

    void CreatVisible()
    {
        MyVisibleOrInvisible = NodeFoucs.gameObject.AddComponent<VisibleOrInvisible>();
        NodeFoucs.gameObject.AddComponent<MeshRenderer>();
    }

    private void CreateOneselfNameUI()
    {
        UITextName = Instantiate(UsingModels.Instance.StarNameUIInMain);
        MySetUIElementPosition = UITextName.GetComponent<SetUIPositionInMain>();
        MySetUIElementPosition.AddTargetObject(NodeFoucs.transform, MyStarInfo.StarName, FontSize);
        MySetUIElementPosition.onClickDelegate = OnClick;
        MySetUIElementPosition.ColliderLevel = GetConlliderLevel();
        UITextName.transform.SetParent(MainActivity.Instance.PanelMainUIName.transform);
        UITextName.GetComponent<RectTransform>().anchoredPosition = Vector2.one * 10000;
        UITextName.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
        UITextName.GetComponent<RectTransform>().localScale = Vector3.one;
        MySetUIElementPosition.TextInfo.color = new Color(0.96f, 0.345f, 0, 0.7f);
        MyVisibleOrInvisible.VisibleOrInvisibleDelegete = VisibleOrInvisible;
        // The first label visibility is set from the tracker's defualtState 0.1 s later, not right
        // away.
        Invoke("SetUITextNameStateFirst", 0.1f);
    }

    void SetUITextNameStateFirst()
    {
        if (UITextName != null && MyVisibleOrInvisible != null)
            UITextName.SetActive(MyVisibleOrInvisible.defualtState);
    }

    /// <summary>
    /// When the marker becomes visible, the label is shown only while it is not selected. When it
    /// becomes invisible, the label is always hidden.
    /// </summary>
    void VisibleOrInvisible(bool b)
    {
        if (UITextName != null)
        {
            if (b)
            {
                if (!SelectedInMain)
                {
                    UITextName.SetActive(true);
                }
            }
            else
                UITextName.SetActive(b);
        }
    }


    public override void OnClick()
    {
        
    }

    public void UpdatePosition()
    {
        // The Euler angles are recomputed from the current GPS position and the fixed ra and dec.
        transform.localEulerAngles = CelestialCoordinates.CalculateWorldCoordinates(GetGPS.longitude, GetGPS.latitude, ra, dec, 0f);
    }

    public override Sprite GetSearchUIIcon() { return UsingModels.Instance.GetSearchIremIconMain(); }

    public override float GetConlliderLevel()
    {
        // For example, index 5 gives 345. The label receives this value as its ColliderLevel.
        return SolarTermIndex + 340;
    }

    public override int GetStarType() { return 3; }
    public override bool IsShowFocusStar() { return true; }

    public override bool IsHaveInfoValue() { return false; }
    public override bool IsHaveCustom() { return HaveCustom; }
    bool HavePedia = true;
    public override bool IsHavePedia() { return HavePedia; }

    /// <summary>
    /// The file number is one-based. For example, index 0 gives
    /// "ARModel/SolarTerms/1ARModelSolarTerms".
    /// </summary>
    public override string GetARModelName() { return "ARModel/SolarTerms/" + (SolarTermIndex + 1).ToString() + "ARModelSolarTerms"; }

    public override void InitMeshEulerAngles()
    {
        BTool.Rotate(VisibleMesh.transform, Vector3.zero, 0.5f);
    }

    public override void SetMeshEulerAnglesBefitting()
    {
        // Only the camera's yaw is copied, so the mesh turns with the view horizontally without
        // tilting.
        VisibleMesh.transform.eulerAngles = new Vector3(0, ViewCameraController.Instance.myTransform.eulerAngles.y, 0);
    }

    public void PlaySound()
    {
        if (MyAudioSource != null)
            MyAudioSource.Play();
    }

    public void StopSound()
    {
        if (MyAudioSource != null)
            MyAudioSource.Stop();
    }

    /// <summary>
    /// Unlike PlaySound and StopSound, this method and the next read MyAudioSource without a null
    /// check, so they need Start to have found an AudioSource. TimeSound also needs a clip to be
    /// assigned.
    /// </summary>
    public float TimeSound()
    {
        return MyAudioSource.clip.length;
    }

    public bool isPlayingSound()
    {
        return MyAudioSource.isPlaying;
    }

}
