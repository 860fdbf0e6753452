/*
 * Loads per-constellation star and line data from the "starinconstellation" text resource into a
 * fixed 88-slot static array, then gathers every entry's star-name string into one static list.
 * Awake calls UpdateQuestionsFromXml first, so the array is filled before the names are joined
 * with "#" and split back apart. Other code reads both statics, so it depends on this object
 * having woken.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class AddStarAndLineFromXML : MonoBehaviour
{
    /// <summary>
    /// Length of the static array. XML entries whose id is this value or higher are skipped.
    /// </summary>
    const int consCount = 88;
    /// <summary>
    /// One record per constellation. The string and count fields come from child elements, and
    /// ConstellationIndex comes from the entry's id attribute.
    /// </summary>
    public struct StarLineStruct
    {
        public int ConstellationIndex;
        public int ElementStarCount;
        public string ElementStarNames;
        public int LineCount;
        public string LineNameGeminate;
    }


    public static StarLineStruct[] myElementStarsStruct;
    public static List<string> elementStarNameList;


    void Awake()
    {
        //读取xml
        UpdateQuestionsFromXml();
        //提取恒星名称
        string elementStarNames = "";
        // Slots with no matching XML entry have null names, so they add empty elements to the
        // list. For example, slots "A#B", null and "C" join to "A#B#" + "#C" and split into A, B,
        // empty, C.
        for (int i = 0; i < myElementStarsStruct.Length; i++)
        {
            string temp;
            if (i != 0)
                temp = "#" + myElementStarsStruct[i].ElementStarNames;
            else
                temp = myElementStarsStruct[i].ElementStarNames;
            elementStarNames += temp;
        }
        //将字符串拆成数组
        elementStarNameList = new List<string>(Regex.Split(elementStarNames, "#", RegexOptions.IgnoreCase));
    }

    public void UpdateQuestionsFromXml()
    {
        // A new array is made on every call, so ids absent from the resource leave default records
        // with null names and zero counts.
        myElementStarsStruct = new StarLineStruct[consCount];
        string text = Resources.Load("starinconstellation")?.ToString();
        if (!string.IsNullOrEmpty(text))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(text);
            // Each child of root is one constellation. Its children are matched by element name
            // and unknown names are ignored. int.Parse throws on a non-numeric starcount,
            // linecount or id.
            foreach (XmlElement element in doc.SelectSingleNode("root").ChildNodes)
            {
                StarLineStruct tempStarInfoStruct = new StarLineStruct();
                foreach (XmlElement tempElement in element.ChildNodes)
                {
                    if (tempElement.Name == "starcount")
                    {
                        tempStarInfoStruct.ElementStarCount = int.Parse(tempElement.InnerText);
                    }

                    if (tempElement.Name == "starnames")
                    {
                        tempStarInfoStruct.ElementStarNames = tempElement.InnerText;
                    }

                    if (tempElement.Name == "linecount")
                    {
                        tempStarInfoStruct.LineCount = int.Parse(tempElement.InnerText);
                    }

                    if (tempElement.Name == "linenamesgeminate")
                    {
                        tempStarInfoStruct.LineNameGeminate = tempElement.InnerText;
                    }
                }

                int index = int.Parse(element.GetAttribute("id"));
                // When two entries share an id, the later entry overwrites the earlier one.
                if (index < consCount)
                {
                    tempStarInfoStruct.ConstellationIndex = index;
                    myElementStarsStruct[index] = tempStarInfoStruct;
                }
            }
        }
        else
            Debug.LogError("没有找到starinconstellation.xml Resources.Load(starinconstellation)");
    }
}
