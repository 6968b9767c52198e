/*
 * A persistent singleton, set in Start, that calls the Android activity for payments and ads. A
 * purchase gets its order id either locally, when there is no user or in single mode, or from the
 * server. It stores the order and item and then calls the Java side. PayFinish takes the pay
 * status, grants coins and confirms the order with the server. Both ad kinds store their callback
 * in the one videoCalled field, so starting a new ad replaces the callback of a pending one.
 */
using UnityEngine;
using System;
using System.IO;
using command;
using ProtoBuf.Meta;
using System.Collections.Generic;

public class ThridTargetMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake, so it is null for any caller that runs earlier.
    /// </summary>
    static public ThridTargetMgr M_Instance = null;
    Action videoCalled = null;
    /// <summary>
    /// Ad progress for PlayLanmeiFinish: 0 when started, 1 after status 1, and 2 after status 2 and
    /// the callback.
    /// </summary>
    private int videoStatue;
    private string payOrderID;
    private int payId;
    /// <summary>
    /// Marks a locally made order, for which PayFinish grants coins at once instead of waiting for
    /// the server reply.
    /// </summary>
    private bool payOffline;

    void Start()
    {
        M_Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void iappayStartPay(uint userID,int buyid) 
    {
        if (userID == 0 || MapConfig.isSingle)
        {
            System.Random ran = new System.Random();
            // The local order id is U, then 17 digits of time, then a number from 1000 to 9998,
            // because the upper bound of Next is exclusive.
            string order = "U" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ran.Next(1000, 9999).ToString();
            payOffline = true;
            // Local orders pass user id 1 to the pay call.
            CalledPayJava(1, buyid, order);
        }
        else {
            TEPHPClient.getInstance().requestPayWareID(userID, buyid, delegate(int retCode, MemoryStream stream, Dictionary<string, object> requestForm)
            {
                // Only return code 1 goes on to the pay call.
                if (retCode == 1)
                {
                    var ser = new ProtobufSerializer();
                    command.OrderRsp pReceive = ser.Deserialize(stream, null, typeof(command.OrderRsp)) as command.OrderRsp;
                    payOffline = false;
                    CalledPayJava((int)userID, buyid, pReceive.transid);
                }
            });
        }
    }

    void CalledPayJava(int userID, int waresid, string order)
    {
        payOrderID = order;
        payId = waresid;
        // Outside an Android player the order is still stored, but no payment starts.
        if (Application.isPlaying && Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("iAppPayUnityPay", new object[] { userID.ToString(), "cpprivateinfo", waresid, (float)1, order });
                }
            }
        }
    }

    public void PayFinish(string statue)
    {
        if (statue == "1")
        {
            int wareId = payId;
            // Copies payId and payOffline into locals, so the server callback keeps this
            // purchase's values even if another purchase starts meanwhile.
            bool offline = payOffline;
            // Offline orders grant coins before the server replies, while online orders grant them
            // only when the reply code is 1. Both paths then apply the returned udata.
            if (offline)
                GameManger.M_Instance.AddCoin(wareId);
            TEPHPClient.getInstance().finshPayWareID(payOrderID, delegate(int retCode, MemoryStream stream, Dictionary<string, object> requestForm)
            {
                if (!offline)
                {
                    if (retCode != 1)
                        return;
                    GameManger.M_Instance.AddCoin(wareId);
                }
                var ser = new ProtobufSerializer();
                command.OrderResultRsp pReceive = ser.Deserialize(stream, null, typeof(command.OrderResultRsp)) as command.OrderResultRsp;
                GameManger.M_Instance.refreshUIWithData(pReceive.udata);
            });
        }
        else if (statue == "0")
        {
        }
    }

    public bool PlayLanmei(Action called)
    {
        videoCalled = called;
        videoStatue = 0;
        // Off Android the callback is still stored, but false is returned and no ad is shown.
        if (Application.isPlaying && Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    return jo.Call<bool>("showLanmei");
                }
            }
        }
        return false;
    }

    public void PlayLanmeiFinish(string statue)
    {
        if (statue == "1")
        {
            // Status 1 moves 0 to 1, and status 2 moves 1 to 2 and runs the callback. A 2 with no
            // earlier 1, or a repeated 2, does nothing.
            if (videoStatue == 0)
            {
                videoStatue = 1;
            }
        }
        else if (statue == "-1" || statue == "0")
        {
        }
        else if (statue == "2")
        {
            if (videoStatue == 1)
            {
                videoStatue = 2;
                if (videoCalled != null)
                    videoCalled();
            }
        }
    }

    public bool PlayDaoyoudao(Action called)
    {
        videoCalled = called;
        videoStatue = 0;
        if (Application.isPlaying && Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    return jo.Call<bool>("showDaoyoudaoAds");
                }
            }
        }
        return false;
    }

    public void PlayDaoyoudaoFinish(string statue)
    {
        Debug.Log("PlayDaoyoudaoFinish  statue = " + statue);
        int adStatue = 0, adType = 0;
        // The status has the form state|type. For 1|3, adStatue becomes 1 and the callback runs,
        // while an empty string leaves both values at 0.
        if (statue != string.Empty)
        {
            string[] statues = statue.Split('|');
            adStatue = int.Parse(statues[0]);
            adType = int.Parse(statues[1]);
        }
        if (adStatue == 1)
        {
            if (videoCalled != null)
                videoCalled();
        }
    }
}
