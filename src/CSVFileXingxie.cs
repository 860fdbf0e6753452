/*
 * Turns a star CSV into a dictionary of XingxieInfo records keyed by the first column. OpenCSV
 * reads from StreamingAssets. On Android it goes through WWW and the quote-aware
 * readcsv/split/makefield parser; elsewhere it uses a FileStream with a plain comma split.
 * OpenCSVPC takes any WWW location and uses the quote-aware parser. Each path maps nine-field rows
 * directly, rejoins the text column of longer rows, records short rows in Cuowu and repeated keys
 * in ChongFu, and logs both lists once at the end. The two static fields are shared by both
 * loaders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class CSVFileXingxie : MonoBehaviour
{
    /// <summary>
    /// The duplicates and bad rows of the current load; each load starts them empty.
    /// </summary>
    static string ChongFu;
    /// <summary>
    /// Both start null, and C# string concatenation treats null as empty, so the first += stores
    /// just the appended text.
    /// </summary>
    static string Cuowu;

    /// <summary>
    /// csv 文件存在StreamingAssets目录下面
    /// </summary>
    /// <param name="name">文件名字，要带后缀 XX.csv</param>
    public static Dictionary<string, XingxieInfo> OpenCSV(string name)
    {
        Dictionary<string, XingxieInfo> myDictionary = new Dictionary<string, XingxieInfo>();
        ChongFu = null;
        Cuowu = null;

        // On Android, StreamingAssets sits inside the compressed application package and can't be
        // opened with FileStream, so the file is fetched with WWW instead.
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW temp = new WWW(Application.streamingAssetsPath + "/" + name);
            // Spins on isDone so the method can return its result synchronously, which blocks the
            // calling thread until the request completes.
            while (temp.isDone == false) { }

            // A failed fetch returns the empty dictionary without throwing, and the summary logs
            // at the end are skipped.
            if (!string.IsNullOrEmpty(temp.error))
            {
                Debug.Log(temp.error);
                return myDictionary;
            }

            // readcsv drops blank lines and lines starting with '#', so every record reaching this
            // loop holds at least one field.
            foreach (List<string> myline in readcsv(temp.text))
            {            
                // Any exception, such as a magnitude or skin column that isn't a number, is
                // logged. Only that row is lost, and the loop goes on with the next record.
                try
                {
                    if (myline.Count == 9)
                    {
                        XingxieInfo xi = new XingxieInfo();
                        xi.hip = myline[0];
                        xi.name = myline[1];
                        xi.anniversary = myline[2];
                        xi.constellation = myline[3];
                        // Magnitude is parsed with the invariant culture, so '.' is the decimal
                        // separator whatever the device locale; skin uses int.Parse with the
                        // current culture.
                        xi.mag = float.Parse(myline[4], CultureInfo.InvariantCulture);
                        xi.skin = int.Parse(myline[5]);
                        xi.ra = myline[6];
                        xi.dec = myline[7];
                        xi.words = myline[8];
                        // On a repeated key the first row wins, and later rows only add their key
                        // to ChongFu.
                        if (myDictionary.ContainsKey(xi.hip))
                        {
                            Debug.Log("重复的: "+xi.hip);
                            ChongFu+=xi.hip+"\n";
                        }
                        else
                        {
                            myDictionary.Add(xi.hip, xi); 
                        }
                                              
                    }
                    else
                    {                 
                        if (myline != null && myline.Count > 0)
                        {                            
                            // Fewer than nine fields can't fill a record, so only the first field
                            // is noted in Cuowu and nothing is added.
                            if (myline.Count < 9)
                            {
                                Cuowu += myline[0]+"\n";
                            }
                            else
                            {
                                // More than nine fields means the last column held unquoted
                                // commas. Columns 0 to 7 are taken as usual and everything from
                                // column 8 on is rejoined with commas; for example, 11 fields give
                                // words = f8 + "," + f9 + "," + f10.
                                Debug.Log("错误的列:"+myline[0]+"列项数"+myline.Count);
                                XingxieInfo xi = new XingxieInfo();
                                xi.hip = myline[0];
                                xi.name = myline[1];
                                xi.anniversary = myline[2];
                                xi.constellation = myline[3];
                                xi.mag = float.Parse(myline[4], CultureInfo.InvariantCulture);
                                xi.skin = int.Parse(myline[5]);
                                xi.ra = myline[6];
                                xi.dec = myline[7];
                                for (int i = 8; i < myline.Count; i++)
                                {
                                    xi.words += myline[i];
                                    if (i != myline.Count-1)
                                    {
                                        xi.words += ",";
                                    }
                                }

                                if (myDictionary.ContainsKey(xi.hip))
                                {

                                    Debug.Log("重复的: "+xi.hip);
                                    ChongFu+=xi.hip+"\n";
                                }
                                else
                                {
                                    myDictionary.Add(xi.hip, xi);
                                }
                            }

                        } 
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
        }
        else
        {
            // Outside Android the path is a plain file. A missing or unreadable file throws here,
            // before the per-row try, so the exception reaches the caller. The ReadLine below
            // discards the first line as a header without looking at it.
            FileStream fileStream = new FileStream(Application.streamingAssetsPath + "/" + name, FileMode.Open,
                FileAccess.Read);
            StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8);

            string strLine = "";
            streamReader.ReadLine();
            while ((strLine = streamReader.ReadLine()) != null)
            {           
                try
                {
                    // Trim strips whitespace from the line ends, so the first and last fields lose
                    // their outer spaces while inner fields keep theirs.
                    strLine=strLine.Trim();
                    // A plain comma split with no quote handling; an empty field keeps its place.
                    string[] arrayString = strLine.Split(new string[] { "," }, StringSplitOptions.None);

                    // Quotes aren't interpreted on this path. A quoted text containing commas
                    // therefore lands in the more-than-nine branch and is rejoined there, with its
                    // quote characters kept.
                    if (arrayString.Length == 9)
                    {
                        XingxieInfo xi = new XingxieInfo();
                        xi.hip = arrayString[0];
                        xi.name = arrayString[1];
                        xi.anniversary = arrayString[2];
                        xi.constellation = arrayString[3];
                        xi.mag = float.Parse(arrayString[4], CultureInfo.InvariantCulture);
                        xi.skin = int.Parse(arrayString[5]);
                        xi.ra = arrayString[6];
                        xi.dec = arrayString[7];
                        xi.words = arrayString[8];
                        if (myDictionary.ContainsKey(xi.hip))
                        {
                            Debug.Log("重复的: "+xi.hip);
                            ChongFu+=(xi.hip+"\n");
                        }
                        else
                        {
                            myDictionary.Add(xi.hip, xi); 
                        }
                   
                    }
                    else
                    {
                        // A blank line splits into one empty field, so it counts as a bad row and
                        // adds an empty line to Cuowu.
                        if (arrayString!=null&&arrayString.Length>0)
                        {                            
                            if (arrayString.Length<9)
                            {
                                Cuowu += arrayString[0]+"\n";
                            }
                            else
                            {
                                Debug.Log("错误的列: "+arrayString[0]+"   列项数"+arrayString.Length);
                                XingxieInfo xi = new XingxieInfo();
                                xi.hip = arrayString[0];
                                xi.name = arrayString[1];
                                xi.anniversary = arrayString[2];
                                xi.constellation = arrayString[3];
                                xi.mag = float.Parse(arrayString[4], CultureInfo.InvariantCulture);
                                xi.skin = int.Parse(arrayString[5]);
                                xi.ra = arrayString[6];
                                xi.dec = arrayString[7];
                                for (int i = 8; i < arrayString.Length; i++)
                                {
                                    xi.words += arrayString[i];
                                    if (i != arrayString.Length-1)
                                    {
                                        xi.words += ",";
                                    }
                                }

                                if (myDictionary.ContainsKey(xi.hip))
                                {
                               
                                    Debug.Log("重复的: "+xi.hip);
                                    ChongFu+=xi.hip+"\n";
                                }
                                else
                                {
                                    myDictionary.Add(xi.hip, xi);
                                }
                            }
                      
                        }                       
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }

            streamReader.Close();
            fileStream.Close();          
        }

        // Duplicates and bad rows are each reported once as a single error, after every row has
        // been read.
        if (!string.IsNullOrEmpty(ChongFu))
        {
            Debug.LogError("####重复的 "+ChongFu);
        }
        if (!string.IsNullOrEmpty(Cuowu))
        {
            Debug.LogError("####错误的列 "+Cuowu);
        }
        
        return myDictionary;
    }

    static List<List<string>> readcsv(string strin)
    {
        return readcsv(strin, Encoding.UTF8);
    }

    static List<List<string>> readcsv(string strin, Encoding encoding)
    {
        List<List<string>> ret = new List<List<string>>();

        // Removing '\r' before splitting on '\n' handles both LF and CRLF text. A trailing newline
        // leaves a final empty line, which the loop below drops.
        strin = strin.Replace("\r", "");
        string[] lines = strin.Split('\n');

        //1 byte 0xef 2 byte 0xbb 3 byte 0xbf
        if (lines.Length >= 1)
        {
            // These three bytes are the UTF-8 encoding of a byte order mark; stripping them keeps
            // it out of the first field of the first line.
            byte[] bs = encoding.GetBytes(lines[0]);

            if (bs.Length >= 3 && bs[0] == 0Xef && bs[1] == 0Xbb && bs[2] == 0Xbf)
                lines[0] = encoding.GetString(bs, 3, bs.Length - 3);
        }

        for (int i = 0; i < lines.Length; ++i)
        {
            // Empty lines and lines whose first character is '#' are skipped, so '#' marks comment
            // lines; a '#' after leading spaces doesn't count.
            if (string.IsNullOrEmpty(lines[i]) == false && lines[i].StartsWith("#") == false)
            {
                List<string> record = split(lines[i], encoding);
                ret.Add(record);
            }
        }

        return ret;
    }

    /// <summary>
    /// Splits one line into fields by scanning its encoded bytes. Testing each byte as an ASCII
    /// character works for UTF-8, because every byte of a multi-byte character is 0x80 or higher,
    /// so commas, quotes and backslashes are never matched inside one.
    /// </summary>
    static List<string> split(string line, Encoding encoding)
    {
        byte[] bs = encoding.GetBytes(line);

        List<string> record = new List<string>();

        int end = bs.Length - 1;
        List<byte> field = new List<byte>();
        bool quoting = false;

        for (int i = 0; i < bs.Length; i++)
        {
            char ch = (char)bs[i];
            switch (ch)
            {
                case ',':
                    if (quoting)
                        field.Add(bs[i]);
                    else
                    {
                        record.Add(makefield(ref field, encoding));
                        field.Clear();
                    }
                    break;
                case '"':
                    // Flips on every quote, so a doubled quote inside a quoted section flips twice
                    // and leaves the state as it was. The quote bytes stay in the field for
                    // makefield to remove; for example, a,"b,c",d yields a, b,c and d.
                    quoting = !quoting;
                    field.Add((byte)'"');
                    break;
                // Escapes apply inside and outside quotes. \n and \t become the control characters
                // and \r is dropped; for any other following byte the backslash is kept and that
                // byte is read on its own in the next pass. A backslash as the last byte is kept.
                case '\\':
                    if (i < end)
                    {
                        ch = (char)bs[i + 1];
                        switch (ch)
                        {
                            case 'n':
                                field.Add((byte)'\n');
                                i++; break;
                            case 't':
                                field.Add((byte)'\t');
                                i++; break;
                            case 'r':
                                i++; break;
                            default:
                                field.Add((byte)'\\');
                                break;
                        }
                    }
                    else
                        field.Add((byte)'\\');
                    break;
                default:
                    field.Add(bs[i]);
                    break;
            }
        }

        // The last field has no trailing comma, so it is flushed here; a line ending in a comma
        // therefore yields a final empty field.
        record.Add(makefield(ref field, encoding));
        field.Clear();

        return record;
    }

    /// <summary>
    /// Decodes one field's bytes after removing CSV quoting. The list is changed in place, and
    /// split clears it right after.
    /// </summary>
    static string makefield(ref List<byte> bl, Encoding encoding)
    {
        // Outer quotes are removed only when there are at least two bytes and both ends are
        // quotes.
        if (bl.Count > 1 && bl[0] == (byte)'"' && bl[bl.Count - 1] == (byte)'"')
        {
            bl.RemoveAt(0);
            bl.RemoveAt(bl.Count - 1);
        }

        int i = 0;
        // Each doubled quote then collapses to one and each lone quote is dropped. For example,
        // "He said ""hi""" becomes He said "hi", and a field of a single quote byte becomes empty.
        while (i < bl.Count)
        {
            if (bl[i] == (byte)'"')
            {
                if (i < bl.Count - 1 && bl[i + 1] == (byte)'"')
                {
                    bl.RemoveAt(i + 1);
                    ++i;
                }
                else
                {
                    bl.RemoveAt(i);
                }
            }
            else
            {
                ++i;
            }
        }

        return encoding.GetString(bl.ToArray());
    }

    /// <summary>
    /// Handles rows like the Android path of OpenCSV, except that name is used as the complete WWW
    /// location rather than joined to StreamingAssets.
    /// </summary>
    public static Dictionary<string, XingxieInfo> OpenCSVPC(string name)//static 静态方法
    {
        Dictionary<string, XingxieInfo> myDictionary = new Dictionary<string, XingxieInfo>();
        ChongFu = null;
        Cuowu = null;

        WWW temp = new WWW(name);
        while (temp.isDone == false) { }

        if (!string.IsNullOrEmpty(temp.error))
        {
            Debug.Log(temp.error);
            return myDictionary;
        }

        foreach (List<string> myline in readcsv(temp.text))
        {
            try
            {
                if (myline.Count == 9)
                {
                    XingxieInfo xi = new XingxieInfo();
                    // A row whose first field is exactly "HIP" is skipped without touching Cuowu
                    // or ChongFu; the comparison is case-sensitive.
                    if("HIP".Equals(myline[0])) continue;
                    xi.hip = myline[0];
                    xi.name = myline[1];
                    xi.anniversary = myline[2];
                    xi.constellation = myline[3];
                    xi.mag = float.Parse(myline[4], CultureInfo.InvariantCulture);
                    xi.skin = int.Parse(myline[5]);
                    xi.ra = myline[6];
                    xi.dec = myline[7];
                    xi.words = myline[8];
                    if (myDictionary.ContainsKey(xi.hip))
                    {
                        Debug.Log("重复的: "+xi.hip);
                        ChongFu+=xi.hip+"\n";
                    }
                    else
                    {
                        myDictionary.Add(xi.hip, xi); 
                    }                    
                }
                else
                {
                    if (myline != null && myline.Count > 0)
                    {                        
                        if (myline.Count<9)
                        {
                            Cuowu += myline[0]+"\n";
                        }
                        else
                        {
                            Debug.Log("错误的列:"+myline[0]+"列项数"+myline.Count);
                            XingxieInfo xi = new XingxieInfo();
                            // In this branch the log line above runs before the "HIP" check, so a
                            // long header row is still logged.
                            if("HIP".Equals(myline[0])) continue;
                            xi.hip = myline[0];
                            xi.name = myline[1];
                            xi.anniversary = myline[2];
                            xi.constellation = myline[3];
                            xi.mag = float.Parse(myline[4], CultureInfo.InvariantCulture);
                            xi.skin = int.Parse(myline[5]);
                            xi.ra = myline[6];
                            xi.dec = myline[7];
                            for (int i = 8; i < myline.Count; i++)
                            {
                                xi.words += myline[i];
                                if (i != myline.Count-1)
                                {
                                    xi.words += ",";
                                }
                            }

                            if (myDictionary.ContainsKey(xi.hip))
                            {
                           
                                Debug.Log("重复的: "+xi.hip);
                                ChongFu+=xi.hip+"\n";
                            }
                            else
                            {
                                 myDictionary.Add(xi.hip, xi);
                            }
                        }
                       
                    }              
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }

        if (!string.IsNullOrEmpty(ChongFu))
        {
            Debug.LogError("####重复的 "+ChongFu);
        }
        if (!string.IsNullOrEmpty(Cuowu))
        {
            Debug.LogError("####错误的列 "+Cuowu);
        }
        return myDictionary;
    }
}
