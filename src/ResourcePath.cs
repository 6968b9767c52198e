/// <summary>
/// Asset source setting, stored in GlobalSettingsSO's resPath field.
/// </summary>
public enum ResourcePath
{
    Resources,
    Remote,
}
