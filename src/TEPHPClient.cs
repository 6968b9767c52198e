/*
 * Every server request goes through one persistent component. Each public action method passes
 * alternating field names and values to Post, which puts them with the action name into a
 * dictionary and starts the Send coroutine on this component. Send posts that dictionary as a form
 * and waits for the reply. It then hands the code, the message stream and the same dictionary to
 * the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// requestForm is the dictionary Post built, so a shared callback can read its "action" entry to
/// tell which request answered.
/// </summary>
public delegate void TEPHPCallback(int retCode, MemoryStream stream, Dictionary<string, object> requestForm);

/// <summary>
/// Client of the game server. Each call posts a form with an "action" field and its parameters to the server
/// address; the reply is a 4-byte little-endian retCode (1 = ok) followed by the protobuf message. The callback
/// runs on a later step; when the server cannot be reached it gets NetError and an empty stream.
/// </summary>
public class TEPHPClient : MonoBehaviour
{
    /// <summary>
    /// Reported both on a transport error and on a reply shorter than 4 bytes.
    /// </summary>
    public const int NetError = -1;
    // Server address override (tests); null uses GlobalSettings.getSerIpAddr().
    public static string ServerUrl;
    static TEPHPClient m_instance;

    /// <summary>
    /// The first call creates a GameObject that survives scene loads; if that object is later
    /// destroyed, Unity's overloaded null comparison makes the next call create another.
    /// </summary>
    public static TEPHPClient getInstance()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("TEPHPClient");
            DontDestroyOnLoad(go);
            m_instance = go.AddComponent<TEPHPClient>();
        }
        return m_instance;
    }

    public void LoginAction(string deviceId, string name, TEPHPCallback cb)
    {
        Post("login", cb, "deviceid", deviceId, "name", name);
    }

    public void OnWatchAdAction(uint uid, TEPHPCallback cb = null)
    {
        Post("watchad", cb, "uid", uid);
    }

    public void RecoverAction(uint uid, TEPHPCallback cb)
    {
        Post("revive", cb, "uid", uid);
    }

    public void switchSkinAction(uint uid, int skinId, TEPHPCallback cb)
    {
        Post("switchskin", cb, "uid", uid, "skinid", skinId);
    }

    public void GameEndAction(uint uid, int coins, int floors, int mapId, TEPHPCallback cb)
    {
        Post("gameend", cb, "uid", uid, "coins", coins, "floors", floors, "mapid", mapId);
    }

    public void rankListAction(uint uid, int mapId, TEPHPCallback cb)
    {
        Post("ranklist", cb, "uid", uid, "mapid", mapId);
    }

    public void ChangeNameAction(uint uid, string name, TEPHPCallback cb)
    {
        Post("changename", cb, "uid", uid, "name", name);
    }

    public void buySkinAction(uint uid, int roleId, TEPHPCallback cb)
    {
        Post("buyskin", cb, "uid", uid, "roleid", roleId);
    }

    public void CompleteAchievementAction(uint uid, int achievementId, TEPHPCallback cb)
    {
        Post("achievement", cb, "uid", uid, "achid", achievementId);
    }

    public void requestPayWareID(uint uid, int payId, TEPHPCallback cb)
    {
        Post("payorder", cb, "uid", uid, "payid", payId);
    }

    public void finshPayWareID(string orderId, TEPHPCallback cb)
    {
        Post("payfinish", cb, "orderid", orderId);
    }

    /// <summary>
    /// fields alternate name and value: Post("revive", cb, "uid", 7) gives {action=revive, uid=7};
    /// a repeated name keeps its last value, and an odd count throws on fields[i + 1].
    /// </summary>
    void Post(string action, TEPHPCallback cb, params object[] fields)
    {
        Dictionary<string, object> form = new Dictionary<string, object>();
        form["action"] = action;
        for (int i = 0; i < fields.Length; i += 2)
            form[(string)fields[i]] = fields[i + 1];
        StartCoroutine(Send(form, cb));
    }

    IEnumerator Send(Dictionary<string, object> form, TEPHPCallback cb)
    {
        WWWForm wf = new WWWForm();
        foreach (KeyValuePair<string, object> kv in form)
            wf.AddField(kv.Key, kv.Value == null ? string.Empty : kv.Value.ToString());
        // ServerUrl is read each time a request is sent, so changing it affects only later
        // requests.
        WWW www = new WWW(ServerUrl ?? GlobalSettings.getSerIpAddr(), wf);
        yield return www;
        int code = NetError;
        MemoryStream stream = new MemoryStream();
        byte[] bytes = string.IsNullOrEmpty(www.error) ? www.bytes : null;
        if (bytes != null && bytes.Length >= 4)
        {
            // Little-endian: bytes 01 00 00 00 give 1, while FF FF FF FF give -1, the same value
            // as NetError.
            code = bytes[0] | bytes[1] << 8 | bytes[2] << 16 | bytes[3] << 24;
            // A reply of exactly 4 bytes yields an empty stream with the server's code.
            stream = new MemoryStream(bytes, 4, bytes.Length - 4);
        }
        if (cb != null)
            cb(code, stream, form);
    }
}
