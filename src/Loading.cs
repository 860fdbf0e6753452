/*
 * Blocks entry to the "xingxie" scene until a privacy consent flag is stored. Start waits for the
 * end of the first frame, then either loads the scene or shows the inform panel. Agree(true) saves
 * the flag and loads the scene, and Agree(false) quits the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public GameObject GameObjectPanelInform, GameObjectPanelServer, GameObjectPanelPrivacy;
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        if (UserAgreePrivacy)
        {
            SceneManager.LoadSceneAsync("xingxie");
        }
        else {
            SetUIPage(1);
        }
    }
    bool UserAgreePrivacy
    {
        // A missing key or any value other than 1 counts as not agreed.
        get { return PlayerPrefs.GetInt("UserAgreePrivacy",0)==1; }
    }

    /// <summary>
    /// Page 0 hides all three panels. Pages 1, 2 and 3 show only the inform, server or privacy
    /// panel. Any other number changes nothing.
    /// </summary>
    public void SetUIPage(int i) {
        switch (i) {
            case 0:
                GameObjectPanelInform.SetActive(false);
                GameObjectPanelServer.SetActive(false);
                GameObjectPanelPrivacy.SetActive(false);
                break;
            case 1:
                GameObjectPanelInform.SetActive(true);
                GameObjectPanelServer.SetActive(false);
                GameObjectPanelPrivacy.SetActive(false);
                break;
            case 2:
                GameObjectPanelInform.SetActive(false);
                GameObjectPanelServer.SetActive(true);
                GameObjectPanelPrivacy.SetActive(false);
                break;
            case 3:
                GameObjectPanelInform.SetActive(false);
                GameObjectPanelServer.SetActive(false);
                GameObjectPanelPrivacy.SetActive(true);
                break;

        }
    }

    public void Agree(bool b) {
        if (b)
        {
            PlayerPrefs.SetInt("UserAgreePrivacy", 1);
            // Hides the panels while the scene loads in the background.
            SetUIPage(0);
            SceneManager.LoadSceneAsync("xingxie");
        }
        else {
            Application.Quit();
        }
    }
}
