/// <summary>
/// An enum with a single member, 星体, and no others.
/// </summary>
public enum StarType
{
    星体
}
