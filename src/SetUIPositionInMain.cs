using System;
using UnityEngine;

/// <summary>
/// A star's name label in the main view; tapping it selects the star.
/// </summary>
public class SetUIPositionInMain : SetUIPosition
{
    public Action onClickDelegate;

    /// <summary>
    /// The label's button calls this.
    /// </summary>
    public void OnClick()
    {
        if (onClickDelegate != null)
            onClickDelegate();
    }

    /// <summary>
    /// Parks the label off screen until it is placed again.
    /// </summary>
    public void Clear()
    {
        GetComponent<RectTransform>().anchoredPosition = Vector2.one * 10000;
    }
}
