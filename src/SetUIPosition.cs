using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a label on the screen over its target, moved by offset pixels up or down.
/// </summary>
public class SetUIPosition : MonoBehaviour
{
    public Text TextInfo;
    [HideInInspector]
    public float ColliderLevel;
    Transform TargetObject;
    float Offset;

    public void AddTargetObject(Transform target, string name, int fontSize, float offset = 0)
    {
        TargetObject = target;
        Offset = offset;
        TextInfo.text = name;
        TextInfo.fontSize = fontSize;
    }

    protected virtual void Update()
    {
        if (TargetObject != null && Camera.main != null)
        {
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(TargetObject.position);
            transform.position = new Vector3(screenPoint.x, screenPoint.y + Offset, 0);
        }
    }
}
