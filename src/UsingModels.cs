using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Global registry of the sky objects and the shared assets they use.
/// </summary>
public class UsingModels : MonoBehaviour
{
    public static UsingModels Instance;

    public static string[] TheSolarTermsCNNames = { "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑",
        "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至", "小寒", "大寒" };
    public static string[] TheSolarTermsEnNames = { "Beginning of Spring", "Rain Water", "Awakening of Insects", "Spring Equinox",
        "Pure Brightness", "Grain Rain", "Beginning of Summer", "Grain Buds", "Grain in Ear", "Summer Solstice", "Minor Heat",
        "Major Heat", "Beginning of Autumn", "End of Heat", "White Dew", "Autumn Equinox", "Cold Dew", "Frost's Descent",
        "Beginning of Winter", "Minor Snow", "Major Snow", "Winter Solstice", "Minor Cold", "Major Cold" };

    public List<BasicStar> AllStarsList = new List<BasicStar>();
    /// <summary>
    /// Every star adds its reposition here; it runs when the location changes.
    /// </summary>
    public Action SetAllStarPosition;
    public GameObject StarNameUIInMain;
    public Dictionary<string, BasicStar> NameBasicStarDictionary = new Dictionary<string, BasicStar>();
    public List<string> NameUsed = new List<string>();
    public Sprite SearchIremIconMain;

    void Awake()
    {
        Instance = this;
    }

    public Sprite GetSearchIremIconMain()
    {
        return SearchIremIconMain;
    }

    /// <summary>
    /// Degrees, minutes and seconds to decimal degrees; right ascension is in hours and gets ×15.
    /// "12h51m55s" gives (12+51/60+55/3600)×15 and "-5°14m13s" gives -5.2369; ′ and ″ stand for m and s too.
    /// </summary>
    public static float ConvertDMSToDD(string dms, bool isRA)
    {
        MatchCollection parts = Regex.Matches(dms, @"\d+(\.\d+)?");
        float dd = 0;
        float unit = 1;
        for (int i = 0; i < parts.Count && i < 3; i++)
        {
            dd += float.Parse(parts[i].Value, CultureInfo.InvariantCulture) / unit;
            unit *= 60;
        }
        if (isRA)
            dd *= 15;
        return dms.Trim().StartsWith("-") ? -dd : dd;
    }
}
