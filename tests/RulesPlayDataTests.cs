using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// PlayDataManger's and AchievementInfo's rules on their own prefs, for a player without a server account (uid 0).
public class RulesPlayDataTests
{
    // A fresh device: empty prefs file, new PlayDataManger, tables reloaded. keepPrefs: the same device after a restart.
    static string prefs;
    internal static PlayDataManger Fresh(bool keepPrefs = false)
    {
        if (!keepPrefs) prefs = Path.Combine(Path.GetTempPath(), "jumptests", Guid.NewGuid().ToString("N"), "playerprefs.json");
        Engine.PrefsPath = prefs;
        Engine.Reset();
        typeof(PlayDataManger).GetField("M_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MapConfig.PlayerData = new command.udata { name = "" };
        MapInfo.allMapInfo = null;
        RolesInfo.allRolesData = null;
        AchievementInfo.allAchievementData = null;
        MapInfo.InitAllMapInfo();
        RolesInfo.InitRolesInfo();
        AchievementInfo.InitAchievementInfo();
        return PlayDataManger.GetInst();
    }

    static long Now { get { return DateTimeUtil.GetTimeStamp(DateTime.Now); } }

    [Fact]
    public void ArrestLocksASkinForItsIndexedTimeAndFreeRoleLiftsIt()
    {
        PlayDataManger pd = Fresh();
        // A new device: the free skin selected and owned, the first map open and current, nothing counted.
        Assert.Equal(20001, pd.GetSelectRoleID());
        Assert.Equal(new List<int> { 20001 }, pd.GetRoleList());
        Assert.Equal(new List<int> { 30001 }, pd.GetOpenMapIdList());
        Assert.Equal(30001, pd.GetCurMapId());
        Assert.Equal(0, pd.GetPaNum());
        Assert.Equal(0, pd.GetGameTimes());
        Assert.False(pd.isBeArrest(20001));
        Assert.Equal(20001, pd.GetNextFreeRoleId());

        // Arrest n locks for arresttime[n-1] seconds from the stored time (20003: 240|480|900|1500|3000).
        pd.GetRoleList().Add(20003);
        pd.SaveRoleList();
        pd.SaveRoleArrestInfo(20001, 1, Now - 290);
        Assert.True(pd.isBeArrest(20001));
        Assert.Equal(20003, pd.GetNextFreeRoleId());
        pd.SaveRoleArrestInfo(20003, 3, Now - 880);
        Assert.True(pd.isBeArrest(20003));
        Assert.Equal(0, pd.GetNextFreeRoleId());
        pd.SaveRoleArrestInfo(20003, 3, Now - 920);
        Assert.False(pd.isBeArrest(20003));
        Assert.Equal(20003, pd.GetNextFreeRoleId());
        pd.SaveRoleArrestInfo(20003, 5, Now - 2990);
        Assert.True(pd.isBeArrest(20003));

        // FreeRole ends the lock at once but keeps the count, so the next arrest goes on from it.
        pd.FreeRole(20001);
        Assert.False(pd.isBeArrest(20001));
        Assert.Equal(new long[] { 1, 0 }, pd.GetRoleArrestInfo(20001));
        Assert.Equal(20001, pd.GetNextFreeRoleId());

        // What is saved holds after a restart: owned skins, selection, open maps, current map, counts, arrests.
        pd.SaveSelectRoleID(20003);
        pd.GetOpenMapIdList().Add(30002);
        pd.SaveOpenMapIdList();
        pd.SetCurMapId(30002);
        pd.SavePaNum(1234);
        pd.AddGameTimes();
        pd = Fresh(true);
        Assert.Equal(new List<int> { 20001, 20003 }, pd.GetRoleList());
        Assert.Equal(20003, pd.GetSelectRoleID());
        Assert.Equal(new List<int> { 30001, 30002 }, pd.GetOpenMapIdList());
        Assert.Equal(30002, pd.GetCurMapId());
        Assert.Equal(1234, pd.GetPaNum());
        Assert.Equal(1, pd.GetGameTimes());
        Assert.True(pd.isBeArrest(20003));
        Assert.Equal(20001, pd.GetNextFreeRoleId());
    }

    [Fact]
    public void AchievementProgressFollowsEachTypesRuleOnTheCurrentMapAndIsSavedEncoded()
    {
        PlayDataManger pd = Fresh();
        AchievementInfo.LoadAllAchievementValue();
        foreach (AchievementInfo a in AchievementInfo.allAchievementData.Values) Assert.Equal(0, a.curValue);
        Func<int, int> cur = id => AchievementInfo.GetAchievementItem(id).curValue;

        AchievementInfo.SetCurMapTypeAch(30001);
        // Type 1 (find girl 1, 3 times): completes on the third touch only, then stays; the other map's row is untouched.
        Assert.Null(AchievementInfo.AddFindGirlValue(1));
        Assert.Null(AchievementInfo.AddFindGirlValue(1));
        Assert.Equal(10001, AchievementInfo.AddFindGirlValue(1).id);
        Assert.Null(AchievementInfo.AddFindGirlValue(1));
        Assert.Equal(3, cur(10001));
        Assert.Equal(0, cur(10101));
        // Girl 2 appears from floor 30 (index2) or once found.
        Assert.DoesNotContain(2, AchievementInfo.GetLevelOpenGirl(30001, 29));
        Assert.Contains(2, AchievementInfo.GetLevelOpenGirl(30001, 30));
        // Type 2: five touches of girl 1 open her pose 2.
        Assert.Equal(new List<int> { 1 }, AchievementInfo.GetOpenPaPose(1));
        for (int i = 0; i < 4; i++) Assert.Null(AchievementInfo.AddPaPoseValue(1));
        Assert.Equal(10003, AchievementInfo.AddPaPoseValue(1).id);
        Assert.Equal(new List<int> { 1, 2 }, AchievementInfo.GetOpenPaPose(1));
        // Types 8 and 9 keep the best floor of a run (never lower); type 9 also counts every floor.
        Assert.Null(AchievementInfo.RefreshJumpLayerValue(3));
        AchievementInfo.RefreshJumpLayerValue(2);
        Assert.Equal(3, cur(10006));
        Assert.Equal(10006, AchievementInfo.RefreshJumpLayerValue(7).id);
        Assert.Equal(5, cur(10006));
        Assert.Null(AchievementInfo.RefreshTotalJumpLayerValue());
        Assert.Equal(5, cur(10006));
        Assert.Equal(8, cur(10007));
        // Type 3: 20 floors with skin 20001 grants skin 20003 once, and the owned list is saved.
        Assert.Null(AchievementInfo.AddUnloclRoleValue(20002, 25));
        Assert.Null(AchievementInfo.AddUnloclRoleValue(20001, 19));
        Assert.Equal(10004, AchievementInfo.AddUnloclRoleValue(20001, 20).id);
        Assert.Null(AchievementInfo.AddUnloclRoleValue(20001, 30));
        Assert.Equal(new List<int> { 20001, 20003 }, pd.GetRoleList());
        // Type 7 (bail) rows count on every map, for the bailed role only.
        Assert.Null(AchievementInfo.BailRoleValue(20002));
        Assert.Equal(10108, AchievementInfo.BailRoleValue(20004).id);

        AchievementInfo.SetCurMapTypeAch(30002);
        Assert.Equal(10102, AchievementInfo.AddFindGirlValue(2).id);
        Assert.Equal(1, cur(10102));
        Assert.Equal(0, cur(10002));
        // Type 6 keeps the best single-run count; type 4 counts breaks; type 5 adds amounts and clamps.
        AchievementInfo.OneGamePaValue(2);
        AchievementInfo.OneGamePaValue(1);
        Assert.Equal(2, cur(10107));
        Assert.Equal(10107, AchievementInfo.OneGamePaValue(3).id);
        Assert.Null(AchievementInfo.AddBreakItemValue());
        Assert.Null(AchievementInfo.AddBreakItemValue());
        Assert.Equal(10105, AchievementInfo.AddBreakItemValue().id);
        Assert.Null(AchievementInfo.AddStealGoldValue(15));
        Assert.Equal(10106, AchievementInfo.AddStealGoldValue(10).id);
        Assert.Equal(20, cur(10106));

        // Saved encoded under the row id, and read back after a restart of the program.
        AchievementInfo.SaveAllAchievementValue();
        Assert.Equal(StaticDataManger.EnValue(3), PlayerPrefs.GetInt("10001"));
        Fresh(true);
        AchievementInfo.LoadAllAchievementValue();
        foreach (int[] p in new[] { new[] { 10001, 3 }, new[] { 10003, 5 }, new[] { 10006, 5 }, new[] { 10007, 8 }, new[] { 10004, 20 },
            new[] { 10108, 1 }, new[] { 10102, 1 }, new[] { 10107, 3 }, new[] { 10105, 3 }, new[] { 10106, 20 }, new[] { 10002, 0 }, new[] { 10110, 0 } })
            Assert.Equal(p[1], cur(p[0]));
        Assert.Equal(new List<int> { 20001, 20003 }, PlayDataManger.GetInst().GetRoleList());
    }
}
