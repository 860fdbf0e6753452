using UnityEngine;

/// <summary>
/// The selected star's label; its text shows while that star's tracker reports it visible.
/// </summary>
public class SetUIPositionInMainButton : SetUIPosition
{
    public static SetUIPositionInMainButton Instance;
    VisibleOrInvisible TargetVisible;

    void Awake()
    {
        Instance = this;
    }

    public void AddTargetObject(Transform target, string name, int fontSize, float offset, VisibleOrInvisible visibleOrInvisible)
    {
        AddTargetObject(target, name, fontSize, offset);
        TargetVisible = visibleOrInvisible;
    }

    protected override void Update()
    {
        base.Update();
        TextInfo.gameObject.SetActive(TargetVisible != null && TargetVisible.defualtState);
    }
}
