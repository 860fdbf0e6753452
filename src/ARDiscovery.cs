using UnityEngine;

/// <summary>
/// Drives an AR model while it is placed on the ground; a model shown in the sky keeps only its mesh.
/// </summary>
public class ARDiscovery : MonoBehaviour
{
    public void DestroryScriptRetainMesh()
    {
        Destroy(this);
    }
}
