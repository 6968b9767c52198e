/// <summary>
/// Segment kind; the value is the second part of a MapAsset child name ("3_1" = level 3, Forks).
/// </summary>
public enum MapType
{
    Normal = 0,
    Forks = 1,
    Brigde = 2,
    GongDi = 3
}
