/*
 * Serves settings from a ScriptableObject loaded from Resources under "globalsetting" the first
 * time any accessor runs, so callers need no setup step.
 */
using UnityEngine;

public static class GlobalSettings {
	
	static GlobalSettingsSO _so;
    public static bool isLangBack = false;
    public static SystemLanguage _curLan;

    public static string phoneMode = string.Empty;
    public static string phoneRelease = string.Empty;
    public static string phoneIMEI = string.Empty;
    public static string IosToken = string.Empty;
    public static int reconnecttime = 0;

    static void LoadScriptableObject()
    {
        // The loaded asset is cached, so Resources.Load runs only while _so is still null.
        if (_so == null)
        {
            _so = Resources.Load<GlobalSettingsSO>("globalsetting");
        }
    }

    public static ServerCode serverCode { get { LoadScriptableObject(); return _so.serverCode; } }
    /// <summary>
    /// The setter only stores _curLan. The getter returns it just while isLangBack is true and
    /// otherwise falls back to the asset's default language.
    /// </summary>
    public static SystemLanguage curLan { get { if(isLangBack)return _curLan; LoadScriptableObject(); return _so.defaultLangu; } set { _curLan = value; } }

	public static string getSerIpAddr()
	{
        LoadScriptableObject();

        // Any code other than Local, CN included, resolves to the CN address.
        if (serverCode==ServerCode.Local)
        {
            return _so.ipAddr_local;
        }
        else if(serverCode==ServerCode.CN)
        {
            return _so.ipAddr_cn;
        }
		return _so.ipAddr_cn;
	}

    public static ResourcePath getResPath()
    {
        LoadScriptableObject();
        return _so.resPath;
    }

    public static ThirdPlaformId getCurPlarformId()
    {
        LoadScriptableObject();
        return _so.ThirdPlatformSetup;
    }
}
