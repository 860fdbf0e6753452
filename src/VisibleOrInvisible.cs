/*
 * Keeps defualtState in step with whether this object's renderer is visible to a camera, and
 * passes each change to VisibleOrInvisibleDelegete when one is assigned.
 */
using UnityEngine;

public class VisibleOrInvisible : MonoBehaviour
{
    public bool defualtState = false;
    public delegate void VisibleOrInvisibleEvent(bool b);
    public VisibleOrInvisibleEvent VisibleOrInvisibleDelegete;   
    void OnBecameVisible() //仅对Mesh Renderer和Skinned Mesh Renderer有效
    {
        defualtState = true;
        if (VisibleOrInvisibleDelegete != null)
            VisibleOrInvisibleDelegete(defualtState);
    }

    void OnBecameInvisible()  //仅对Mesh Renderer和Skinned Mesh Renderer有效
    {       
        defualtState = false;      
        if (VisibleOrInvisibleDelegete != null)
        VisibleOrInvisibleDelegete(defualtState);
    }
}
