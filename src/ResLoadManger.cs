/*
 * Loads assets through Resources.Load and caches each result by type and path, so repeated
 * requests return the same object without loading it again. M_Instance is set in Start, so callers
 * that run before this component starts see null. The callback overload invokes its callback
 * before it returns.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



public class ResLoadManger : MonoBehaviour
{

    public static ResLoadManger M_Instance = null;
    Dictionary<Type, Dictionary<String, UnityEngine.Object>> CacheData;

    void Start()
    {
        M_Instance = this;
    }

    public void LoadRes(String path,Type type,Action<UnityEngine.Object> ResCalled)
    {
        if (CacheData == null) {
            CacheData = new Dictionary<Type, Dictionary<string, UnityEngine.Object>>();
        }
        Dictionary<string, UnityEngine.Object> ResList = null;
        if (!CacheData.TryGetValue(type, out ResList)) {
            ResList = new Dictionary<string, UnityEngine.Object>();
            CacheData.Add(type, ResList);
        }
        UnityEngine.Object Res = null;
        // The result is cached even when Resources.Load returns null, so a missing path is not
        // looked up again for that type.
        if (!ResList.ContainsKey(path)) {
            Res = Resources.Load(path, type);
            ResList.Add(path, Res);
        }
        else {
            Res = ResList[path];
        }
        ResCalled(Res);
    }
    public UnityEngine.Object LoadRes(String path, Type type) {
        if (CacheData == null) {
            CacheData = new Dictionary<Type, Dictionary<string, UnityEngine.Object>>();
        }
        Dictionary<string, UnityEngine.Object> ResList = null;
        if (!CacheData.TryGetValue(type, out ResList)) {
            ResList = new Dictionary<string, UnityEngine.Object>();
            CacheData.Add(type, ResList);
        }
        UnityEngine.Object Res = null;
        if (!ResList.ContainsKey(path)) {
            Res = Resources.Load(path, type);
            ResList.Add(path, Res);
        }
        else {
            Res = ResList[path];
        }
        return Res;
    }
}
