/*
 * On Awake, loads xingxie.csv into a keyed dictionary and exposes the first component to awake
 * through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetXingxieInfo : MonoBehaviour
{
    public static GetXingxieInfo Instance;
    public Dictionary<string, XingxieInfo> myDictionary = new Dictionary<string, XingxieInfo>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        myDictionary = CSVFileXingxie.OpenCSV("xingxie.csv");
    }
}
