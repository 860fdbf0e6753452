/*
 * Shows a given message in the assigned Text element and drops that reference when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Alert : MonoBehaviour {

    public Text text;

    void OnDestroy() {
        text = null;
    }

    public void SetContent(string text)
    {
        this.text.text = text;
    }

}
