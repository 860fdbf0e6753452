using UnityEngine;

/// <summary>
/// The one star model shared by the stars that have none of their own, moved to the one looked at.
/// </summary>
public class CommonStarParent : MonoBehaviour
{
    public static CommonStarParent Instance;
    GameObject CommonStar;

    void Awake()
    {
        Instance = this;
    }

    public void ShowCommonStar(Transform target)
    {
        if (CommonStar == null)
            CommonStar = Instantiate(Resources.Load<GameObject>("ARModel/ARModelCommonStar"));
        CommonStar.transform.SetParent(target);
        CommonStar.transform.localPosition = Vector3.zero;
        CommonStar.SetActive(true);
    }

    public void HideCommonStar()
    {
        if (CommonStar != null)
        {
            CommonStar.transform.SetParent(transform);
            CommonStar.SetActive(false);
        }
    }
}
