/// <summary>
/// Third-party platform choice for GlobalSettingsSO.ThirdPlatformSetup; None is its only member.
/// </summary>
public enum ThirdPlaformId
{
    None,
}
