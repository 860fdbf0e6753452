/*
 * Polls the screen orientation each frame and raises a static event with the new value whenever it
 * differs from the last one seen, starting from Start's reading.
 */
using System;
using UnityEngine;

/// <summary>
/// Tells its listeners whenever the screen orientation changes.
/// </summary>
public class DisplayGeometry : MonoBehaviour
{
    public static event Action<ScreenOrientation> UpdateDiaplayGeometry;
    ScreenOrientation LastOrientation;

    void Start()
    {
        LastOrientation = Screen.orientation;
    }

    void Update()
    {
        if (Screen.orientation != LastOrientation)
        {
            LastOrientation = Screen.orientation;
            if (UpdateDiaplayGeometry != null)
                UpdateDiaplayGeometry(LastOrientation);
        }
    }
}
