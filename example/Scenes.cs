// The host's part: builds the scenes "Loading" and "xingxie" and the prefabs the scripts load, in
// code, as Unity would load them from the project's assets. Blank placeholders stand for the art.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Every scene and prefab is a builder delegate stored under the name the scripts load it by, such
/// as "AlertText" or "ARModel/ARModelCommonStar"; Register itself creates no objects.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Player.AddScene("Loading", BuildLoading);
        Player.AddScene("xingxie", BuildXingxie);
        Player.AddPrefab("FXXingxieBasicStar", BuildXingxieStar);
        Player.AddPrefab("AlertText", delegate
        {
            // The Alert script's text field points at the Text on the same object.
            GameObject alert = UI("AlertText", null, typeof(Alert), typeof(Text));
            alert.GetComponent<Alert>().text = alert.GetComponent<Text>();
            return alert;
        });
        Player.AddPrefab("StarNameUIInMain", delegate
        {
            // TextInfo is the label's own Text, so AddTargetObject sets this object's text and
            // font size.
            GameObject label = UI("StarNameUIInMain", null, typeof(SetUIPositionInMain), typeof(Text));
            label.GetComponent<SetUIPositionInMain>().TextInfo = label.GetComponent<Text>();
            return label;
        });
        for (int i = 1; i <= 24; i++)
        {
            // A copy per pass: the delegates would otherwise share i and, run after the loop, all
            // see 25. Paths run from 1ARModelSolarTerms to 24ARModelSolarTerms, counted from 1,
            // while term indexes start at 0.
            int n = i;
            Player.AddPrefab("ARModel/SolarTerms/" + n + "ARModelSolarTerms", delegate { return BuildSolarTermModel(n); });
        }
        Player.AddPrefab("ARModel/ARModelCommonStar", delegate { return Node("ARModelCommonStar", null, typeof(MeshRenderer)); });
    }

    /// <summary>
    /// With a parent, SetParent keeps the new object's local position, rotation and scale rather
    /// than its world ones; without one it stays a root.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject UI(string name, Transform parent, params Type[] components)
    {
        // RectTransform goes first so the object's transform is a RectTransform, which the casts
        // in Show and the layer bar setup rely on.
        return Node(name, parent, components.Prepend(typeof(RectTransform)).ToArray());
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = UI(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Panels start inactive, so Show leaves them and their children out until a script activates
    /// them.
    /// </summary>
    static GameObject Panel(string name, Transform parent, string text)
    {
        GameObject panel = UI(name, parent, typeof(Text));
        panel.GetComponent<Text>().text = text;
        panel.SetActive(false);
        return panel;
    }

    static void BuildLoading()
    {
        GameObject canvas = UI("Canvas", null, typeof(Canvas));
        // The Loading script gets its three panels as children, all hidden at first.
        Loading loading = UI("Loading", canvas.transform, typeof(Loading)).GetComponent<Loading>();
        loading.GameObjectPanelInform = Panel("PanelInform", loading.transform, "欢迎使用！请阅读并同意《用户协议》与《隐私政策》");
        loading.GameObjectPanelServer = Panel("PanelServer", loading.transform, "用户协议");
        loading.GameObjectPanelPrivacy = Panel("PanelPrivacy", loading.transform, "隐私政策");
    }

    static void BuildXingxie()
    {
        // Tagged MainCamera so Camera.main, used by the name labels, finds it.
        GameObject camera = Node("Main Camera", null, typeof(Camera), typeof(ViewCameraController));
        camera.tag = "MainCamera";
        Node("EventSystem", null, typeof(EventSystem));
        UsingModels models = Node("UsingModels", null, typeof(UsingModels)).GetComponent<UsingModels>();
        // Loads the StarNameUIInMain prefab from Register, which runs before any scene is
        // launched.
        models.StarNameUIInMain = Resources.Load<GameObject>("StarNameUIInMain");
        models.SearchIremIconMain = new Sprite();
        // Each of these scripts gets its own root object named after its class, e.g. a root called
        // GetGPS.
        foreach (Type t in new[] { typeof(GetXingxieInfo), typeof(GetSolarTermsInfo), typeof(AddStarAndLineFromXML), typeof(GetGPS),
            typeof(DisplayGeometry), typeof(CommonStarParent), typeof(FPSCounter), typeof(IPhoneXScreeenSetting) })
            Node(t.Name, null, t);
        HuaweiARControl ar = Node("HuaweiARControl", null, typeof(HuaweiARControl)).GetComponent<HuaweiARControl>();
        ar.CameraHuaweiAR = Node("CameraHuaweiAR", ar.transform, typeof(Camera)).GetComponent<Camera>();

        // The background camera sits under the main camera; its plane lies 1000 units ahead on
        // local z, draws with the background material and starts hidden.
        BackgroundCamera background = Node("BackgroundCamera", camera.transform, typeof(BackgroundCamera)).GetComponent<BackgroundCamera>();
        background.BackgroundMaterial = new Material();
        background.BackPlan = Node("BackPlan", background.transform, typeof(MeshRenderer));
        background.BackPlan.transform.localPosition = new Vector3(0, 0, 1000);
        background.BackPlan.GetComponent<MeshRenderer>().material = background.BackgroundMaterial;
        background.BackPlan.SetActive(false);

        Transform creatBG = Node("CreatBG", null).transform;
        Transform solarTerms = Node("SolarTerms", null).transform;
        for (int i = 0; i < 24; i++)
            BuildSolarTerm(i, solarTerms);

        GameObject canvas = UI("MyCanvas", null, typeof(Canvas));
        MainActivity main = Node("MainActivity", null, typeof(MainActivity)).GetComponent<MainActivity>();
        main.MyCanvas = canvas.GetComponent<Canvas>();
        main.PanelMainUIName = UI("PanelMainUIName", canvas.transform).transform;

        // The query group holds an InputField that the type command can fill; GameObjectButton
        // starts hidden.
        XingxieControl control = UI("XingxieControl", canvas.transform, typeof(XingxieControl)).GetComponent<XingxieControl>();
        control.CreatBG = creatBG;
        control.GameObjectQuery = UI("GameObjectQuery", control.transform);
        control.InputFieldID = UI("InputFieldID", control.GameObjectQuery.transform, typeof(InputField)).GetComponent<InputField>();
        control.GameObjectButton = Panel("GameObjectButton", control.transform, "< >");

        LayersSettingUI layers = UI("LayersSettingUI", canvas.transform, typeof(LayersSettingUI)).GetComponent<LayersSettingUI>();
        // The layer bar's own RectTransform, a fill background and a fill Image; MainActivity
        // reaches the bar through MyLayersSettingUI.
        layers.RectTransformLayersSetUI = layers.transform as RectTransform;
        layers.RectTransformFillAmountBG = UI("FillAmountBG", layers.transform, typeof(Image)).transform as RectTransform;
        layers.ImageFillAmount = UI("ImageFillAmount", layers.transform, typeof(Image)).GetComponent<Image>();
        layers.RectTransformFillAmount = layers.ImageFillAmount.transform as RectTransform;
        layers.TextureLayerIcon = new Texture();
        main.MyLayersSettingUI = layers;

        AlertDirection direction = UI("AlertDirection", canvas.transform, typeof(AlertDirection)).GetComponent<AlertDirection>();
        direction.AlertDirectionUI = Panel("AlertDirectionUI", direction.transform, "转动手机，跟随箭头找到星体");
        // The toggle lives inside the hidden panel and shows only with it.
        direction.ToggleNeverShow = UI("ToggleNeverShow", direction.AlertDirectionUI.transform, typeof(Toggle)).GetComponent<Toggle>();

        FreeExperience free = UI("FreeExperience", canvas.transform, typeof(FreeExperience)).GetComponent<FreeExperience>();
        free.FreeExperienceUI = Panel("FreeExperienceUI", free.transform, "观看广告");
        free.RawImageIcon = UI("RawImageIcon", free.FreeExperienceUI.transform, typeof(RawImage)).GetComponent<RawImage>();
        // Title and content start empty; FreeExperience.AlertImage fills them and activates the
        // panel.
        free.TextTitle = Label("TextTitle", free.FreeExperienceUI.transform, "");
        free.TextContent = Label("TextContent", free.FreeExperienceUI.transform, "");

        ServiceAndPrivacy service = UI("ServiceAndPrivacy", canvas.transform, typeof(ServiceAndPrivacy)).GetComponent<ServiceAndPrivacy>();
        service.GameObjectPanelServer = Panel("PanelServer", service.transform, "用户协议");
        service.GameObjectPanelPrivacy = Panel("PanelPrivacy", service.transform, "隐私政策");

        ScanningGround scanning = UI("ScanningGround", canvas.transform, typeof(ScanningGround)).GetComponent<ScanningGround>();
        scanning.TargetRectTransform = UI("ScanMarker", scanning.transform, typeof(Image)).transform as RectTransform;

        SetUIPositionInMainButton button = UI("SetUIPositionInMainButton", canvas.transform, typeof(SetUIPositionInMainButton)).GetComponent<SetUIPositionInMainButton>();
        button.TextInfo = Label("TextInfo", button.transform, "");
    }

    /// <summary>
    /// A term stands on the ecliptic at the sun's longitude of its day: 立春 at 315°, then every 15°.
    /// </summary>
    static void BuildSolarTerm(int index, Transform parent)
    {
        // Named by the Chinese term at index, so index 0 gives 立春; a collider and an audio source
        // with a 10-second clip come with it.
        GameObject term = Node(UsingModels.TheSolarTermsCNNames[index], parent, typeof(BasicStarTheSolarTerms), typeof(BoxCollider), typeof(AudioSource));
        term.GetComponent<AudioSource>().clip = new AudioClip { length = 10 };
        BasicStarTheSolarTerms st = term.GetComponent<BasicStarTheSolarTerms>();
        st.SolarTermIndex = index;
        st.ModelSize = 5;
        st.NodeFoucs = Node("NodeFoucs", term.transform).transform;
        // The focus node sits 60 units along the term's local z, with VisibleModel under it.
        st.NodeFoucs.localPosition = new Vector3(0, 0, 60);
        st.VisibleModel = Node("VisibleModel", st.NodeFoucs);
        // Ecliptic longitude in radians: index 0 gives 315°, index 3 gives 360 mod 360 = 0°, index
        // 9 gives 90°; obliquity is 23.44°.
        double longitude = (315 + 15 * index) % 360 * Math.PI / 180, obliquity = 23.44 * Math.PI / 180;
        // Right ascension in degrees: Atan2 yields -180..180, so +360 and mod 360 bring it into
        // 0..360. For 315°, Atan2(-0.649, 0.707) ≈ -42.5°, so ra ≈ 317.5.
        st.ra = (float)((Math.Atan2(Math.Sin(longitude) * Math.Cos(obliquity), Math.Cos(longitude)) * 180 / Math.PI + 360) % 360);
        // Declination asin(sin ε sin λ) is 23.44 at 90°, 0 at 0° and about -16.3 at 315°.
        st.dec = (float)(Math.Asin(Math.Sin(obliquity) * Math.Sin(longitude)) * 180 / Math.PI);
    }

    static GameObject BuildXingxieStar()
    {
        // The focus child lies 50 units along local z and carries the VisibleOrInvisible tracker
        // and a mesh; the star model under it starts hidden.
        GameObject star = Node("FXXingxieBasicStar", null, typeof(XingxieBasicStar), typeof(BoxCollider));
        XingxieBasicStar xbs = star.GetComponent<XingxieBasicStar>();
        GameObject focus = Node("ConstellationFoucs", star.transform, typeof(MeshRenderer), typeof(VisibleOrInvisible));
        focus.transform.localPosition = new Vector3(0, 0, 50);
        xbs.ConstellationFoucsTransform = focus.transform;
        xbs.MyVisibleOrInvisible = focus.GetComponent<VisibleOrInvisible>();
        xbs.CommonStarModel = Node("CommonStarModel", focus.transform, typeof(MeshRenderer));
        xbs.CommonStarModel.SetActive(false);
        return star;
    }

    /// <summary>
    /// The model sways to its sound; a walker inside it walks to its point and then plays its animation.
    /// </summary>
    static GameObject BuildSolarTermModel(int n)
    {
        GameObject model = Node(n + "ARModelSolarTerms", null, typeof(ARDiscovery), typeof(Animator), typeof(AudioSource),
            typeof(AnimationSoundAlign), typeof(LookAtThePoint), typeof(MeshRenderer));
        AnimationSoundAlign align = model.GetComponent<AnimationSoundAlign>();
        // The sway script drives the model's own Animator, with timeInit 3 and timeWait 2.
        align.animator = model.GetComponent<Animator>();
        align.timeInit = 3;
        align.timeWait = 2;
        model.GetComponent<LookAtThePoint>().TargetPoint = Node("TargetPoint", model.transform).transform;
        // Only model 14 gets Chushu14swallow, sharing the model's AudioSource.
        if (n == 14)
            model.AddComponent<Chushu14swallow>().audioSource = model.GetComponent<AudioSource>();
        // The walker is a child with its own Animator, a time of 5 and the point (0,0,1).
        WalkStop24Term walk = Node("Walker", model.transform, typeof(Animator), typeof(WalkStop24Term)).GetComponent<WalkStop24Term>();
        walk.animator = walk.GetComponent<Animator>();
        walk.time = 5;
        walk.point = new Vector3(0, 0, 1);
        return model;
    }
}
