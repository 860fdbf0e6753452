using UnityEngine;

/// <summary>
/// On an AR model prefab; a model shown in the sky drops this script and keeps only its mesh.
/// </summary>
public class ARDiscovery : MonoBehaviour
{
    public void DestroryScriptRetainMesh()
    {
        Destroy(this);
    }
}
