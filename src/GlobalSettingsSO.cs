using UnityEngine;

/// <summary>
/// The settings asset read by GlobalSettings (Resources/globalsetting).
/// </summary>
public class GlobalSettingsSO : ScriptableObject
{
    public ServerCode serverCode;
    public SystemLanguage defaultLangu;
    public string ipAddr_local;
    public string ipAddr_cn;
    public ResourcePath resPath;
    public ThirdPlaformId ThirdPlatformSetup;
}
