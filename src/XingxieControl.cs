/*
 * Finds a star by the ID typed into InputFieldID and selects it, creating a XingxieBasicStar when
 * none exists. StartQueryID checks stars already registered in UsingModels.NameBasicStarDictionary
 * first, then a record string cached in PlayerPrefs. After that it asks the server when
 * ReceiveMessage.IsNetwork() is true, or otherwise the CSV dictionary held by GetXingxieInfo.
 * Record strings pass through CreatOneXingxieStar(string), and CSV records go straight to
 * CreatOneXingxieStar(XingxieInfo). Each found or created star ends in OneStarSelectState, which
 * clicks it and, unless MoveType is set, turns the camera to it.
 */
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class XingxieControl : MonoBehaviour
{
    public InputField InputFieldID;
    public Transform  CreatBG;

    public GameObject GameObjectQuery;
    public GameObject GameObjectButton;

    /// <summary>
    /// When true, found stars are only clicked and the camera isn't turned toward them; it is set
    /// through SetMoveType.
    /// </summary>
    private bool MoveType = false;


    private readonly string GetURL = "starapi.example/api/app/getXingxie";
    private readonly string SetURL = "starapi.example/api/app/setXingxie";

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.3f);
        MainActivity.Instance.ChangeGyroState();
    }

    /// <param name="state">0 是查询星体界面 1 是左右滑动界面</param>
    public void SetUIState(int state)
    {
        // Values other than 0 and 1 leave both objects unchanged.
        switch (state)
        {
            case 0:
                GameObjectQuery.SetActive(true);
                GameObjectButton.SetActive(false);
                break;
            case 1:
                GameObjectQuery.SetActive(false);              
                GameObjectButton.SetActive(true);
                break;              
            default:
                break;
        }
    }
    
    /// <summary>
    /// True while the first server query for a typed ID is pending. A miss then tries the local CSV
    /// and an upper-cased server query before it reports failure.
    /// </summary>
    private bool ToUpperQuery = false;

    public void StartQueryID()
    {     
        string str = InputFieldID.text;
        string upperStr = InputFieldID.text.ToUpper();

        // Stars register under their hip text, so the typed text is tried as is and then
        // upper-cased before anything new is created.
        if (UsingModels.Instance.NameBasicStarDictionary.ContainsKey(str)||UsingModels.Instance.NameBasicStarDictionary.ContainsKey(upperStr))
        {
            BasicStar bs;
            if (UsingModels.Instance.NameBasicStarDictionary.ContainsKey(str))
            {
                bs = UsingModels.Instance.NameBasicStarDictionary[str];
            }
            else
            {
                bs = UsingModels.Instance.NameBasicStarDictionary[upperStr];
            }
            
            OneStarSelectState(bs);
        }
        else
        {
            // The cache is keyed by the exact typed text. GetString returns "" for a missing key,
            // which sends the lookup on to the server or the CSV.
            string str1 = PlayerPrefs.GetString(str,"");
            if (string.IsNullOrEmpty(str1))
            {
                if (ReceiveMessage.IsNetwork())
                {
                    StartCoroutine(GetStarInfoFromServer(str));
                    // StartCoroutine runs GetStarInfoFromServer only up to its first yield, the
                    // web request, so this flag is set before the response is examined.
                    ToUpperQuery = true;
                }
                else
                {
                    //优先查找本地，查到则创建
                    if (GetXingxieInfoLocal(str))
                    {           
                        Debug.Log("创建本地星体");
                    }
                    else
                    {
                        Debug.Log("Request Network");
                        DialogAlert.Show("AlertText",MainActivity.Instance.MyCanvas.transform,"查询需要网络连接",4f);
                    }
                }
            }
            else
            {
                Debug.Log("创建PlayerPrefs缓存星体");
                CreatOneXingxieStar(str1);
            }           
        }
    }

    /// <summary>
    /// 查询本地
    /// </summary>
    private bool GetXingxieInfoLocal(string id)
    {
        // Checks the ID as typed, then upper-cased, and creates the star on a hit; false means
        // nothing was created.
        string upperStr = id.ToUpper();

        if (GetXingxieInfo.Instance.myDictionary.ContainsKey(id)||GetXingxieInfo.Instance.myDictionary.ContainsKey(upperStr))
        {
            XingxieInfo xi;
            if (GetXingxieInfo.Instance.myDictionary.ContainsKey(id))
            {
                xi = GetXingxieInfo.Instance.myDictionary[id];
            }
            else
            {
                xi = GetXingxieInfo.Instance.myDictionary[upperStr];
            }

            CreatOneXingxieStar(xi);           
            return true;
        }

        return false;
    }

    /// <summary>
    /// "HIP6548##测试名##2016年08月26日##双鱼座##5.5##12h51m55s##18°51m23s##Ciao"
    /// "HIP5505##测试名##2016年04月14日##双鱼座##4.95##6h51m55s##18°51m23s##Ciao000"
    /// </summary>
    void CreatOneXingxieStar(string content)
    {
        string[] sArray1 = Regex.Split(content, "##", RegexOptions.IgnoreCase);
        if (sArray1.Length == 8)
        {
            XingxieInfo xi = new XingxieInfo();
            xi.hip = sArray1[0];
            xi.name = sArray1[1];
            xi.anniversary = sArray1[2];
            xi.constellation = sArray1[3];
            xi.mag = float.Parse(sArray1[4], CultureInfo.InvariantCulture);
            xi.skin = -1;
            xi.ra = sArray1[5];
            xi.dec = sArray1[6];
            xi.words = sArray1[7];
            CreatOneXingxieStar(xi);
            return;
        }      
        
        if (sArray1.Length == 9)
        {
            XingxieInfo xi = new XingxieInfo();
            xi.hip = sArray1[0];
            xi.name = sArray1[1];
            xi.anniversary = sArray1[2];
            xi.constellation = sArray1[3];
            xi.mag = float.Parse(sArray1[4], CultureInfo.InvariantCulture);
            xi.skin = int.Parse(sArray1[5]);
            xi.ra = sArray1[6];
            xi.dec = sArray1[7];
            xi.words = sArray1[8];
            CreatOneXingxieStar(xi);
            return;
        }

        if (sArray1.Length!=0)
        {
            Debug.Log("Error ID Length"+sArray1[0]);
            DialogAlert.Show("AlertText",MainActivity.Instance.MyCanvas.transform,"Error ID Length"+sArray1[0],4f);
        }

    }

    /// <summary>
    /// Instantiates the FXXingxieBasicStar prefab from Resources under CreatBG. SetName registers
    /// the star in NameBasicStarDictionary, so the next query for the same hip reuses it.
    /// </summary>
    private void CreatOneXingxieStar(XingxieInfo xi)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("FXXingxieBasicStar"));
        go.transform.SetParent(CreatBG);
        XingxieBasicStar xbs = go.GetComponent<XingxieBasicStar>();
        xbs.SetName(xi);   
        OneStarSelectState(xbs);
    }
    
    private void OneStarSelectState(BasicStar bs)
    {
        bs.OnClick();
        if (!MoveType)
        { 
            ViewCameraController.Instance.LookAtTargetXingxie(bs);
        }
    }

    public void SetMoveType(bool b)
    {
        MoveType = b;
    }

    #region 服务器星座数据

    /// <summary>
    /// Posts {"name": nameid} as a UTF-8 JSON body. A reply with status 1 carries the record string
    /// in content, which is cached and turned into a star.
    /// </summary>
    IEnumerator GetStarInfoFromServer(string nameid)
    {
        StringBuilder json = new StringBuilder();
        JsonWriter writer;
        writer = new JsonWriter(json);
        writer.WriteObjectStart();              //写入前缀{
        writer.WritePropertyName("name");      //写入键并跟：(冒号)
        writer.Write(nameid);     //写入值
        writer.WriteObjectEnd();                //写入后缀}

        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json.ToString());

        using UnityWebRequest unityWeb = new UnityWebRequest(GetURL, "POST");
        unityWeb.uploadHandler = new UploadHandlerRaw(bytes);
        unityWeb.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        unityWeb.downloadHandler = new DownloadHandlerBuffer();
        yield return unityWeb.SendWebRequest();

        if (unityWeb.isDone && string.IsNullOrEmpty(unityWeb.error))
        {
            string text = unityWeb.downloadHandler.text;
            JsonData obj = JsonMapper.ToObject(text);
            int mStatus = (int)obj["status"];
            if (mStatus == 1)
            {
                string mContext = (string)obj["content"];               
                Debug.Log(mContext);
                
                // After the upper-case retry, nameid is the upper-cased ID, so that becomes the
                // cache key.
                PlayerPrefs.SetString(nameid,mContext);
                CreatOneXingxieStar(mContext);
                Debug.Log("server star");
            }
            else
            {
                // On the first miss the code tries the local CSV, then retries the server once
                // with the upper-cased ID. The flag is cleared first so that a miss on the retry
                // shows the server's msg rather than retrying again.
                if (ToUpperQuery)
                {
                    //大写查找本地，查到则创建
                    if (GetXingxieInfoLocal(nameid))
                    {                     
                        Debug.Log("创建本地星体");
                    }
                    else
                    {
                        ToUpperQuery = false;
                        StartCoroutine(GetStarInfoFromServer(nameid.ToUpper()));
                    }
                }
                else
                {
                    DialogAlert.Show("AlertText",MainActivity.Instance.MyCanvas.transform, (string)obj["msg"],4f);
                }
              
            }  
            Debug.Log("服务器消息:" + (string)obj["msg"]);
            Debug.Log(text);
        }
        else
        {
            // When the request reports an error, no fallback runs and only an alert is shown.
            Debug.Log("Http 请求失败");
            Debug.Log(unityWeb.error);
            DialogAlert.Show("AlertText",MainActivity.Instance.MyCanvas.transform,"Http 请求失败",4f);
        }
    }    
    
    
    //测试上传接口
    void SetStarInfoToServer()
    {   
        StartCoroutine(ISetStarInfoToServer("HIP000test", "HIP000test##测试名##2019年11月28日##处女座##5.99##13h50m35s##-5°14m13s##测试星体测试语"));
    }
    
    /// <summary>
    /// Posts name and content as JSON and logs the server's msg as success or failure according to
    /// status; nothing is cached or created.
    /// </summary>
    IEnumerator ISetStarInfoToServer(string nameid,string content)
    {
        StringBuilder json = new StringBuilder();
        JsonWriter writer;
        writer = new JsonWriter(json);
        writer.WriteObjectStart();              //写入前缀{
        writer.WritePropertyName("name");      //写入键并跟：(冒号)
        writer.Write(nameid);     //写入值
        writer.WritePropertyName("content");      //写入键并跟：(冒号)
        writer.Write(content);     //写入值
        writer.WriteObjectEnd();                //写入后缀}

        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json.ToString());

        using UnityWebRequest unityWeb = new UnityWebRequest(SetURL, "POST");
        unityWeb.uploadHandler = new UploadHandlerRaw(bytes);
        unityWeb.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        unityWeb.downloadHandler = new DownloadHandlerBuffer();
        yield return unityWeb.SendWebRequest();

        if (unityWeb.isDone && string.IsNullOrEmpty(unityWeb.error))
        {
            string text = unityWeb.downloadHandler.text;
            JsonData obj = JsonMapper.ToObject(text);
            string mMsg = (string) obj["msg"];
            if ((int)obj["status"] == 1)
            {             
                Debug.Log("上传成功！"+mMsg);
            }
            else
            {
                Debug.Log("上传失败！"+mMsg);                
            }
        }
        else
        {
            Debug.Log("Http 请求失败");
            Debug.Log(unityWeb.error);
        }

        yield return new WaitForEndOfFrame();
    }
    #endregion
}
