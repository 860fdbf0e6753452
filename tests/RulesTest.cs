/*
 * Checks the rules beneath the jobs: the CSV table readers, degree/minute/second conversions,
 * signed angle printing, sky placement by CelestialCoordinates, re-placement after a location fix,
 * and the iPhone screen check. Test tables are written into streamingAssetsPath, where OpenCSV
 * looks them up by file name. Global state such as culture and Application.platform is switched
 * for one test and set back afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: the table readers, the angle conversions and the sky position.
/// </summary>
public class RulesTest : App
{
    static string WriteAsset(string name, string text)
    {
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, name), text);
        return Path.Combine(Application.streamingAssetsPath, name);
    }

    /// <summary>
    /// Nine columns, so rows with more have their extras joined into words.
    /// </summary>
    const string Header = "HIP,name,anniversary,constellation,mag,skin,ra,dec,words\n";

    [Fact]
    public void TheTableSkipsItsHeaderKeepsTheFirstDuplicateLogsShortAndBadRowsAndJoinsExtraColumns()
    {
        // Rows: A1 kept, a second A1 rejected as a duplicate, SHORT with too few columns, BAD with
        // a non-numeric mag, A2 with three trailing word columns, A3 with an empty anniversary.
        WriteAsset("rules-pc.csv", Header + "A1,一,d,c,1.5,2,1h0m0s,2°0m0s,w\nA1,二,d,c,1,1,1h,2°,w\nSHORT,x\nBAD,n,d,c,x,1,1h,2°,w\n"
            + "A2,n,d,c,1,1,1h,2°,a,b,c\nA3,n,,c,2,1,1h,2°,w\n");
        // A phone whose decimal separator is a comma still reads the table's points.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        var table = CSVFileXingxie.OpenCSV("rules-pc.csv");
        // Reset to invariant at once so the later asserts and other tests do not run under de-DE.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Keys keep file order, and SHORT and BAD are absent, though BAD's FormatException is
        // still logged.
        Assert.Equal(new[] { "A1", "A2", "A3" }, table.Keys);
        Assert.Equal("一", table["A1"].name);
        Assert.Equal(1.5f, table["A1"].mag);
        Assert.Equal("", table["A3"].anniversary);
        Assert.Equal("w", table["A3"].words);
        Assert.Contains("FormatException", Log.ToString());
        Assert.Equal("a,b,c", table["A2"].words);
        Assert.Contains("重复的: A1", Log.ToString());
        Assert.Contains("####错误的列 SHORT", Log.ToString());
    }

    [Fact]
    public void TheAndroidReaderHandlesQuotesEscapesAndTheByteOrderMark()
    {
        // A byte order mark before B1, a # comment line, a header after data, a quoted comma,
        // doubled quotes and a backslash-n escape that must become a real newline.
        WriteAsset("rules-android.csv", "\uFEFFB1,n,d,c,1,1,1h,2°,w\n# a comment\n" + Header
            + "B2,\"名,字\",d,c,1,1,1h,2°,\"say \"\"hi\"\"\\nbye\"\n");
        // The Android platform selects this reader; finally restores LinuxPlayer so other tests
        // get the PC reader.
        Application.platform = RuntimePlatform.Android;
        try
        {
            var table = CSVFileXingxie.OpenCSV("rules-android.csv");
            Assert.Equal(new[] { "B1", "B2" }, table.Keys);
            Assert.Equal("名,字", table["B2"].name);
            Assert.Equal("say \"hi\"\nbye", table["B2"].words);
            Assert.Contains("FormatException", Log.ToString());
            // A missing file yields an empty table rather than an exception.
            Assert.Empty(CSVFileXingxie.OpenCSV("missing.csv"));
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Fact]
    public void ThePCReaderTakesAURLAndSkipsTheHIPHeader()
    {
        string path = WriteAsset("rules-url.csv", Header + "C1,n,d,c,1,1,1h,2°,w,x\n");
        var table = CSVFileXingxie.OpenCSVPC("file://" + path);
        Assert.Equal("w,x", table["C1"].words);
        Assert.Single(table);
        // No FormatException means the HIP header row is skipped, not parsed as a star.
        Assert.DoesNotContain("FormatException", Log.ToString());
    }

    [Fact]
    public void DegreesMinutesAndSecondsBecomeDecimalDegrees()
    {
        // Hours times 15: 12 + 0.85 + 0.01528 = 12.86528 h, so about 192.979°.
        Assert.Equal((12 + 51 / 60f + 55 / 3600f) * 15, UsingModels.ConvertDMSToDD("12h51m55s", true), 3);
        // The minus sign negates the whole value: -(5 + 0.2333 + 0.0036) = -5.2369.
        Assert.Equal(-5.2369f, UsingModels.ConvertDMSToDD("-5°14m13s", false), 3);
        // A minus on zero degrees still counts, and ′ and ″ are accepted as unit marks.
        Assert.Equal(-0.5f, UsingModels.ConvertDMSToDD("-0°30′0″", false), 3);
    }

    [Fact]
    public void AnglesPrintAsSignedDegreesMinutesAndSeconds()
    {
        BasicStar star = new BasicStar();
        Assert.Equal("+12°30′00′′", star.SwitchAngleFormat(12.5f, false));
        // 0.7625 × 60 = 45.75 gives 45′, and 0.75 × 60 = 45 gives 45″.
        Assert.Equal("+40°45′45′′", star.SwitchAngleFormat(40.7625f, true));
        // With true, 350 wraps to -10; with false it stays +350.
        Assert.Equal("-10°00′00′′", star.SwitchAngleFormat(350, true));
        Assert.Equal("+350°00′00′′", star.SwitchAngleFormat(350, false));
        Assert.Equal("+5°07′30′′", star.SwitchAngleFormat(5.125f, true));
    }

    /// <summary>
    /// Unity returns euler x in 0..360, so values past 180 are mapped back to negative altitudes.
    /// </summary>
    static float Altitude(Vector3 euler)
    {
        return euler.x > 180 ? euler.x - 360 : euler.x;
    }

    [Fact]
    public void StarsCulminateDueSouthSetDueWestAndThePoleStandsAtTheLatitude()
    {
        // Scans right ascension in 0.25° steps at latitude 39.9 and keeps the one giving the
        // greatest altitude for dec 0.
        float culminating = 0;
        for (float ra = 0; ra < 360; ra += 0.25f)
            if (Altitude(CelestialCoordinates.CalculateWorldCoordinates(116.4f, 39.9f, ra, 0, 0)) > Altitude(CelestialCoordinates.CalculateWorldCoordinates(116.4f, 39.9f, culminating, 0, 0)))
                culminating = ra;
        Vector3 south = CelestialCoordinates.CalculateWorldCoordinates(116.4f, 39.9f, culminating, 0, 0);
        // On the equator a culminating star stands at 90 - 39.9 = 50.1° due south, azimuth 180.
        Assert.Equal(50.1f, south.x, 0);
        Assert.Equal(180, south.y, 0);
        // Ninety degrees of right ascension earlier it sits on the horizon due west, azimuth 270.
        Vector3 west = CelestialCoordinates.CalculateWorldCoordinates(116.4f, 39.9f, culminating - 90, 0, 0);
        Assert.Equal(0, Altitude(west), 0);
        Assert.Equal(270, west.y, 0);

        Vector3 pole = CelestialCoordinates.CalculateWorldCoordinates(116.4f, 39.9f, 37.95f, 90, 0);
        Assert.Equal(39.9f, pole.x, 2);
        // Repeat folds azimuth into -180..180, so 359.9 passes as north as well as 0.1.
        Assert.Equal(0, Mathf.Repeat(pole.y + 180, 360) - 180, 1);
        Vector3 southPole = CelestialCoordinates.CalculateWorldCoordinates(116.4f, 39.9f, 37.95f, -90, 0);
        // The south celestial pole lies 39.9° below the horizon, printed as -39°.
        Assert.StartsWith("-39°", new BasicStar().SwitchAngleFormat(southPole.x, true));
    }

    [Fact]
    public void ALocationFixPlacesEveryStarAgain()
    {
        StartMain();
        Query("HIP27989");
        Transform star = Host.Find("FXXingxieBasicStar(Clone)").transform;
        // Latitude comes first here, which is why the expected call passes 18.4 then -33.9.
        Environment.SetEnvironmentVariable("UNITY_LOCATION", "-33.9,18.4");
        new GameObject("GetGPS", typeof(GetGPS));
        // One frame lets GetGPS read the location and move the queried star and the 立春 marker.
        Player.Frame();
        Vector3 cape = CelestialCoordinates.CalculateWorldCoordinates(18.4f, -33.9f, 88.7917f, 7.4069f, 0);
        Assert.Equal(cape.x, star.localEulerAngles.x, 0);
        Assert.Equal(cape.y, star.localEulerAngles.y, 0);
        Assert.Equal(CelestialCoordinates.CalculateWorldCoordinates(18.4f, -33.9f, Get<BasicStarTheSolarTerms>("立春").ra,
            Get<BasicStarTheSolarTerms>("立春").dec, 0).y, Host.Find("立春").transform.localEulerAngles.y, 0);
    }

    [Fact]
    public void TheIPhoneCheckTakesNotchedModelsOnIOS11OrLater()
    {
        IPhoneXScreeenSetting setting = new IPhoneXScreeenSetting();
        try
        {
            // iPhone11,2 and iPhone10,3 pass on iOS 13.3, iPhone10,1 does not, and iOS 10.3 fails
            // even for iPhone11,2.
            SystemInfo.operatingSystem = "iOS 13.3";
            SystemInfo.deviceModel = "iPhone11,2";
            Assert.True(setting.DeviceIOSAction());
            SystemInfo.deviceModel = "iPhone10,3";
            Assert.True(setting.DeviceIOSAction());
            SystemInfo.deviceModel = "iPhone10,1";
            Assert.False(setting.DeviceIOSAction());
            SystemInfo.operatingSystem = "iOS 10.3";
            SystemInfo.deviceModel = "iPhone11,2";
            Assert.False(setting.DeviceIOSAction());
        }
        finally
        {
            SystemInfo.deviceModel = "Stand-in";
        }
    }
}
