using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scenes as the example builds them.
/// </summary>
public class JobsTest : App
{
    [Fact]
    public void ConsentIsAskedOnceThenTheSkyOpensAndDecliningQuits()
    {
        // No consent is saved yet in the fresh preferences file, so the launch stops on the
        // consent panels.
        Host.Launch();
        Assert.True(Host.Find("PanelInform").activeSelf);
        Host.Execute("call Loading SetUIPage 3");
        Assert.False(Host.Find("PanelInform").activeSelf);
        Assert.True(Host.Find("PanelPrivacy").activeSelf);
        Host.Execute("call Loading Agree true");
        Assert.Equal("xingxie", Player.SceneName);
        // The second launch reads PlayerPrefs afresh and still reaches the xingxie scene, so the
        // agreement was saved across launches.
        Host.Launch();
        Assert.Equal("xingxie", Player.SceneName);

        // Wiping the preferences forgets the consent, so the next launch asks again, and declining
        // must end in Player.HasQuit.
        PlayerPrefs.DeleteAll();
        Host.Launch();
        Host.Execute("call Loading Agree false");
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void ServiceAndPrivacyPagesSwitch()
    {
        StartMain();
        Host.Execute("call ServiceAndPrivacy SetUIPage 1");
        Assert.True(Host.Find("PanelServer").activeSelf);
        Host.Execute("call ServiceAndPrivacy SetUIPage 2");
        Assert.False(Host.Find("PanelServer").activeSelf);
        Assert.True(Host.Find("PanelPrivacy").activeSelf);
        Host.Execute("call ServiceAndPrivacy SetUIPage 0");
        Assert.False(Host.Find("PanelPrivacy").activeSelf);
    }

    [Fact]
    public void TheBundledTableAndConstellationsLoadAtStart()
    {
        StartMain();
        Assert.Equal("Happy,Qixi", GetXingxieInfo.Instance.myDictionary["HIP91262"].words);
        Assert.Equal(5, GetXingxieInfo.Instance.myDictionary.Count);
        Assert.Equal(7, AddStarAndLineFromXML.myElementStarsStruct[1].LineCount);
        Assert.Equal("天枢", AddStarAndLineFromXML.elementStarNameList[7]);
        Assert.Equal(88 + 19 - 3, AddStarAndLineFromXML.elementStarNameList.Count);
    }

    [Fact]
    public void AStarFoundOfflineIsPlacedSelectedLabelledAndLookedAt()
    {
        StartMain();
        // App keeps the phone offline, so this ID has to come from the bundled table; the
        // lower-case query still yields the label HIP27989.
        Query("hip27989");
        // 1.5 s at 1/30 s a frame is 45 frames, time for the star to be placed and the camera to
        // turn to it.
        Player.Wait(1.5f);
        XingxieBasicStar star = Get<XingxieBasicStar>("FXXingxieBasicStar(Clone)");
        Assert.True(star.SelectedInMain);
        Assert.Equal("HIP27989", Get<Text>("TextInfo").text);
        Assert.True(Host.Find("TextInfo").activeSelf);
        Vector3 seen = Camera.main.WorldToScreenPoint(star.ConstellationFoucsTransform.position);
        // The star is centred on screen: on the default 1080×2244 portrait screen, its focus point
        // must project to (540, 1122), to one decimal place.
        Assert.Equal(Screen.width / 2f, seen.x, 1);
        Assert.Equal(Screen.height / 2f, seen.y, 1);
        Assert.Equal(CelestialCoordinates.CalculateWorldCoordinates(116.4f, 39.9f, 88.7917f, 7.4069f, 0).y, star.transform.eulerAngles.y, 0);
        // Aiming at the point opposite the star through the origin turns the camera away, and 0.1
        // s, three frames, later the info label is hidden.
        Camera.main.transform.LookAt(Vector3.zero - star.ConstellationFoucsTransform.position);
        Player.Wait(0.1f);
        Assert.False(Host.Find("TextInfo").activeSelf);
        Host.Execute("call FXXingxieBasicStar(Clone) GetAltitude");
        Assert.Matches("[+-]\\d+°\\d\\d′\\d\\d′′", Log.ToString());

        // Asked again, the star in the scene is selected again; none is made twice.
        Query("HIP27989");
        Assert.Single(UsingModels.Instance.NameUsed);

        // An ID that is not in the table needs the server, and the phone is offline, so an alert
        // is expected; after five seconds it must be gone.
        Query("nowhere");
        Assert.Equal("查询需要网络连接", AlertText());
        Host.Execute("wait 5");
        Assert.Null(AlertText());
    }

    [Fact]
    public void ACachedRecordWithTheWrongFieldCountIsReportedAndMoveTypeKeepsTheCamera()
    {
        StartMain();
        // A record cached under its ID in PlayerPrefs with only two ## fields is rejected with the
        // field-count message.
        PlayerPrefs.SetString("BAD", "BAD##x");
        Query("BAD");
        Assert.Equal("Error ID LengthBAD", AlertText());

        Get<XingxieControl>("XingxieControl").SetMoveType(true);
        Query("HIP6548");
        Player.Wait(1.5f);
        Assert.Equal(Vector3.zero.ToString(), Camera.main.transform.eulerAngles.ToString());
        Host.Execute("call XingxieControl SetUIState 1");
        Assert.False(Host.Find("GameObjectQuery").activeSelf);
        Assert.True(Host.Find("GameObjectButton").activeSelf);
    }

    [Fact]
    public void SolarTermsShowTheirLabelsStatesModelAndSound()
    {
        StartMain();
        BasicStarTheSolarTerms term = Get<BasicStarTheSolarTerms>("处暑");
        Assert.Equal("End of Heat", term.MyStarInfo.ENName);
        Assert.Equal("放河灯、吃鸭子", term.MyStarInfo.Custom);
        Assert.Contains("150°", term.MyStarInfo.Description);

        // After six frames looking at the term, its name label shows; choosing the term hides the
        // label and the collider, and choosing 立春 instead brings the label back.
        Camera.main.transform.LookAt(term.NodeFoucs.position);
        Player.Wait(0.2f);
        GameObject label = null;
        foreach (Transform t in MainActivity.Instance.PanelMainUIName)
            if (t.GetComponent<Text>().text == "处暑") label = t.gameObject;
        Assert.True(label.activeSelf);
        MainActivity.Instance.AddOneConstellation(term);
        Assert.False(label.activeSelf);
        Assert.False(term.boxCollider.enabled);
        MainActivity.Instance.AddOneConstellation(Get<BasicStarTheSolarTerms>("立春"));
        Assert.True(label.activeSelf);

        term.LookAtStateSelect();
        term.InitMeshEulerAngles();
        Player.Frame();
        GameObject model = term.VisibleModel.transform.GetChild(0).gameObject;
        Assert.Equal("14ARModelSolarTerms(Clone)", model.name);
        Assert.Null(model.GetComponent<ARDiscovery>());
        Assert.True(model.GetComponent<AudioSource>().isPlaying);
        term.PlaySound();
        Assert.True(term.isPlayingSound());
        term.StopSound();
        Assert.False(term.isPlayingSound());
    }

    [Fact]
    public void TheLayerBarIsLockedUntilAnAdOrVIPThenHidesDimStars()
    {
        StartMain();
        Query("HIP6548");
        GameObject star = Host.Find("FXXingxieBasicStar(Clone)");
        Image fill = Get<Image>("ImageFillAmount");

        // Before any unlock, the bar shows its locked title, and a drag while the ad is still
        // running leaves the fill full and the free-experience panel open.
        Host.Execute("call LayersSettingUI StartSettingLayer");
        Assert.Equal("解锁可视星体调节", Get<Text>("TextTitle").text);
        Host.Execute("call FreeExperience WatchAd");
        Host.Execute("drag -70");
        Assert.Equal(1, fill.fillAmount);
        Assert.True(Host.Find("FreeExperienceUI").activeSelf);

        // Completing the rewarded ad closes the panel and unlocks the bar: the same drag of -70
        // now gives a fill of 0.3 to three decimal places, hides the queried star and leaves 立春
        // shown.
        RewardedAd.Complete();
        Assert.False(Host.Find("FreeExperienceUI").activeSelf);
        Host.Execute("call LayersSettingUI StartSettingLayer");
        Host.Execute("drag -70");
        Assert.Equal(0.3f, fill.fillAmount, 3);
        Assert.False(star.activeSelf);
        Assert.True(Host.Find("立春").activeSelf);

        // Wiping the preferences drops anything the ad saved there, so only the VIP flag lets the
        // drag of 100 fill the bar and show the star again.
        PlayerPrefs.DeleteAll();
        Payment.IsVIPUser = true;
        try
        {
            Host.Execute("call LayersSettingUI StartSettingLayer");
            Host.Execute("drag 100");
        }
        finally
        {
            Payment.IsVIPUser = false;
        }
        Assert.Equal(1, fill.fillAmount);
        Assert.True(star.activeSelf);
    }

    [Fact]
    public void TheDirectionHintCallsBackAndCanBeSilenced()
    {
        StartMain();
        Assert.True(AlertDirection.IsShowAlert());
        AlertDirection.Instance.ShowAlertUI(Host.Find("LayersSettingUI"), "ConsumeFree");
        Assert.True(AlertDirection.Instance.AlertDirectionUI.activeSelf);
        AlertDirection.Instance.ToggleNeverShow.isOn = true;
        AlertDirection.Instance.ToDirection();
        Assert.False(AlertDirection.Instance.AlertDirectionUI.activeSelf);
        Assert.True(Get<LayersSettingUI>("LayersSettingUI").IsFreeSettingLayer());
        Assert.False(AlertDirection.IsShowAlert());
    }

    [Fact]
    public void TheCameraBackgroundAndTheBarFollowTheOrientation()
    {
        StartMain();
        BackgroundCamera background = Get<BackgroundCamera>("BackgroundCamera");
        Host.Execute("call BackgroundCamera StartCamera");
        Player.Frame();
        Assert.True(background.BackPlan.activeSelf);
        Assert.Same(background.webTex, background.BackgroundMaterial.mainTexture);
        Assert.Equal(575, background.BackPlan.transform.localScale.x);
        try
        {
            Host.Execute("orient LandscapeLeft");
            Assert.Equal(575f * 2244 / 1080, background.BackPlan.transform.localScale.x, 1);
            Assert.Equal(240, Get<RectTransform>("ImageFillAmount").sizeDelta.y);
        }
        finally
        {
            // Restores portrait, and with it the 1080×2244 screen size that later tests rely on.
            Screen.orientation = ScreenOrientation.Portrait;
        }
        Host.Execute("call BackgroundCamera StopCamera");
        Assert.False(background.BackPlan.activeSelf);
        Assert.False(background.webTex.isPlaying);
    }

    [Fact]
    public void TheScanMarkerFollowsTheARCameraAndPulses()
    {
        StartMain();
        // With the AR camera tilted to (-40, 30, 0), 90 frames cover three seconds of the pulse,
        // in which the marker's scale must reach about 0.8 and 1.2.
        HuaweiARControl.Instance.CameraHuaweiAR.transform.eulerAngles = new Vector3(-40, 30, 0);
        RectTransform marker = Get<RectTransform>("ScanMarker");
        float min = 2, max = 0;
        for (int i = 0; i < 90; i++)
        {
            Player.Frame();
            min = System.Math.Min(min, marker.localScale.x);
            max = System.Math.Max(max, marker.localScale.x);
        }
        Assert.InRange(min, 0.78f, 0.8f);
        Assert.InRange(max, 1.2f, 1.22f);
        Assert.Equal(new Vector3(50, 0, 30).ToString(), marker.localEulerAngles.ToString());
    }

    [Fact]
    public void TheFPSOverlayShowsTheFrameRate()
    {
        StartMain();
        Thread.Sleep(600);
        Player.Frame();
        Assert.Matches("^fps:[1-9]", Player.Labels[0]);
    }

    [Fact]
    public void ModelScriptsAnimateWalkAndLook()
    {
        StartMain();
        GameObject model = (GameObject)Object.Instantiate(Resources.Load("ARModel/SolarTerms/14ARModelSolarTerms"));
        Transform walker = model.transform.GetChild(1);
        Player.Frame();
        Assert.True(model.GetComponent<Animator>().GetBool("anim"));
        Assert.True(model.GetComponent<AudioSource>().isPlaying);
        Player.Wait(3.1f);
        Assert.False(model.GetComponent<Animator>().GetBool("anim"));
        Assert.False(walker.GetComponent<Animator>().GetBool("anim"));
        Player.Wait(2);
        Assert.True(walker.GetComponent<Animator>().GetBool("anim"));
        Assert.Equal(new Vector3(0, 0, 1).ToString(), walker.localPosition.ToString());

        LookAtThePoint look = model.GetComponent<LookAtThePoint>();
        LookAtThePoint other = ((GameObject)Object.Instantiate(Resources.Load("ARModel/SolarTerms/1ARModelSolarTerms"))).GetComponent<LookAtThePoint>();
        other.transform.position = new Vector3(10, 0, 0);
        // From a looker at the origin, a target 10 along x on the same level means a yaw of 90°,
        // checked to one decimal place.
        look.LookAtTarget(other);
        Assert.Equal(90, look.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ThePointerIsOverUIOnlyInsideAGraphic()
    {
        StartMain();
        RectTransform marker = Get<RectTransform>("ScanMarker");
        // With a centred pivot, a 200×200 marker at (540, 1122) covers x 440–640 and y 1022–1222,
        // so (600, 1200) falls inside and (300, 300) outside.
        marker.position = new Vector3(540, 1122, 0);
        marker.sizeDelta = new Vector2(200, 200);
        BasicStar star = Get<BasicStar>("立春");
        Assert.True(star.IsPointerOverGameObject(new Vector2(600, 1200)));
        Assert.False(star.IsPointerOverGameObject(new Vector2(300, 300)));
    }
}
