/// <summary>
/// Server choice stored in GlobalSettingsSO.serverCode, next to ipAddr_local and ipAddr_cn.
/// </summary>
public enum ServerCode
{
    Local,
    CN,
}
