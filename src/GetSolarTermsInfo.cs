using System.Collections.Generic;
using UnityEngine;

public class SolarTermsInfo
{
    public string descript;
    public string custom;
}

/// <summary>
/// Global holder for the bundled table of the 24 solar terms, keyed by the Chinese name.
/// </summary>
public class GetSolarTermsInfo : MonoBehaviour
{
    public static GetSolarTermsInfo Instance;
    public Dictionary<string, SolarTermsInfo> myDictionary = new Dictionary<string, SolarTermsInfo>();

    void Awake()
    {
        Instance = this;
        // Rows are name,description,custom after a header line.
        string[] lines = Resources.Load("solarterms").ToString().Replace("\r", "").Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] fields = lines[i].Split(',');
            if (fields.Length == 3)
            {
                SolarTermsInfo info = new SolarTermsInfo();
                info.descript = fields[1];
                info.custom = fields[2];
                myDictionary[fields[0]] = info;
            }
        }
    }
}
