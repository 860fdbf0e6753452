using UnityEngine;

/// <summary>
/// Shows a message from an alert prefab under parent and removes it after some seconds.
/// </summary>
public class DialogAlert
{
    public static void Show(string prefabName, Transform parent, string text, float seconds)
    {
        GameObject alert = Object.Instantiate(Resources.Load<GameObject>(prefabName));
        alert.transform.SetParent(parent, false);
        alert.GetComponent<Alert>().SetContent(text);
        Object.Destroy(alert, seconds);
    }
}
