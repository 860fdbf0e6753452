/*
 * Switches two panels so that at most one shows: page 0 hides both, 1 shows GameObjectPanelServer,
 * and 2 shows GameObjectPanelPrivacy.
 */
using UnityEngine;

public class ServiceAndPrivacy : MonoBehaviour
{

    public GameObject GameObjectPanelServer; 
    public GameObject GameObjectPanelPrivacy;

    public void SetUIPage(int i)
    {
        switch (i)
        {
            case 0:
                GameObjectPanelServer.SetActive(false);
                GameObjectPanelPrivacy.SetActive(false);
                break;
            case 1:
                GameObjectPanelServer.SetActive(true);
                GameObjectPanelPrivacy.SetActive(false);
                break;
            case 2:
                GameObjectPanelServer.SetActive(false);
                GameObjectPanelPrivacy.SetActive(true);
                break;
            // Any other page number leaves both panels as they are.
            default:
                break;
        }
    }
}
