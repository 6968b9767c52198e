// Stands in for the Android activity: the two ad SDKs and the iAppPay billing SDK, answering the game on a later step through UnitySendMessage.
using UnityEngine;

public class Activity
{
    // Billing answers unpaid unless a test's own call sets this.
    public static bool PayForTest;

    static void Answer(int steps, string method, string message)
    {
        Engine.Later(steps, () => Engine.UnitySendMessage("ThridTargetMgr", method, message));
    }

    // Shows the ad; "1|0" = watched to the end (status|ad type).
    public bool showDaoyoudaoAds()
    {
        Answer(2, "PlayDaoyoudaoFinish", "1|0");
        return true;
    }

    // "1" = the video started, "2" = it played to the end.
    public bool showLanmei()
    {
        Answer(2, "PlayLanmeiFinish", "1");
        Answer(4, "PlayLanmeiFinish", "2");
        return true;
    }

    // "1" = paid, "0" = not paid.
    public void iAppPayUnityPay(string userId, string info, int waresid, float price, string order)
    {
        Answer(2, "PayFinish", PayForTest ? "1" : "0");
    }
}
