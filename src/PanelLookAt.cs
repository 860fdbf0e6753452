/*
 * Declares a script holding an empty nested UIState enum.
 */
using UnityEngine;

public class PanelLookAt : MonoBehaviour
{
    public enum UIState { }
}
