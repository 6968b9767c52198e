/*
 * Boots the game through GameFixture and checks its rules by driving it with clicks, taps, waits
 * and direct manager calls, then reading state back from the GameManger, UIManger and
 * PlayDataManger singletons. Each test calls GameFixture.Boot() first, so every test starts from a
 * newly booted game and none depends on what the one before left. DrawRun, fed by Segments, runs
 * many map draws through MapLoadManger and checks each one against a level table and the pairing
 * and spacing rules. GameFixture.Get reads members by name, which lets the asserts see fields such
 * as the page stack and the selected skin.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Rules of the booted game: map draws, the page stack, arrests, map opening, bail, confirm, touch effects and mute.
public class RulesGameTests
{
    static GameManger Gm { get { return GameManger.M_Instance; } }
    /// <summary>
    /// Read by name, so renaming MainRole in GameManger breaks these tests.
    /// </summary>
    static MoveControl MainRole { get { return (MoveControl)GameFixture.Get(Gm, "MainRole"); } }
    static long Now { get { return DateTimeUtil.GetTimeStamp(DateTime.Now); } }

    /// <summary>
    /// Builds count segment objects under root whose names carry level, numeric type and index, for
    /// example level 3, Forks, k 1 gives "3_" + (int)MapType.Forks + "_1"; the MapControl is added
    /// bare, so the draw checks on mapLevel, mapType and mapIndex rely on the loader taking them
    /// from the name.
    /// </summary>
    static void Segments(Transform root, int level, MapType type, int count)
    {
        for (int k = 0; k < count; k++)
        {
            GameObject go = new GameObject(level + "_" + (int)type + "_" + k);
            go.transform.SetParent(root, false);
            go.AddComponent<MapControl>();
        }
    }

    // Draws a run of segments and checks each against the level table, the pair rule and the spacing rules.
    static int DrawRun(int mapId, int draws, Func<int, int> levelAt)
    {
        MapLoadManger mgr = MapLoadManger.GetInstance();
        // Without the reset a run would go on from the last run's draw count, and draw 0 would not
        // give level 0.
        mgr.Reset();
        // Positions are stored as i + 1 and start at 0: a fork at i = 10 passes (11 - 0 > 10) but
        // one at i = 9 fails (10 > 10 is false); a bridge at i = 9 passes because its rule is >=
        // 10.
        int lastFork = 0, lastBridge = 0, forks = 0;
        for (int i = 0; i < draws; i++)
        {
            List<GameObject> got = new List<GameObject>(mgr.AddNextRandMap(mapId));
            // Draw 0 always expects level 0 and a Normal segment; later draws follow the map's
            // table.
            int want = i == 0 ? 0 : levelAt(i);
            Assert.Equal(want, mgr.Rand_MapLevel);
            MapControl a = got[0].GetComponent<MapControl>();
            if (i == 0) Assert.Equal(MapType.Normal, a.mapType);
            if (got.Count == 2)
            {
                // Forks and bridges come as the pair (2k, 2k+1) of one level, forks more than 10 segments after the last
                // fork, bridges at least 10 after the last bridge.
                MapControl b = got[1].GetComponent<MapControl>();
                Assert.True(a.mapType == MapType.Forks || a.mapType == MapType.Brigde);
                // Matches Segments: four forks on level 3 form the pairs (0, 1) and (2, 3).
                Assert.Equal(0, a.mapIndex % 2);
                Assert.Equal(a.mapIndex + 1, b.mapIndex);
                // Level and type are joined into one string so that a mismatch in either one
                // fails, and the message shows both values.
                Assert.Equal(a.mapLevel + "_" + a.mapType, b.mapLevel + "_" + b.mapType);
                if (a.mapType == MapType.Forks)
                {
                    Assert.True(i + 1 - lastFork > 10, "fork at " + i);
                    lastFork = i + 1;
                    forks++;
                }
                else
                {
                    Assert.True(i + 1 - lastBridge >= 10, "bridge at " + i);
                    lastBridge = i + 1;
                }
            }
            else Assert.True(got.Count == 1 && a.mapType == MapType.Normal);
            foreach (GameObject g in got) Assert.Equal(want, g.GetComponent<MapControl>().mapLevel);
        }
        // The fork count lets the caller prove that forks were drawn at all, so the spacing checks
        // were not passed by default.
        return forks;
    }

    [Fact]
    public void MapDrawsClimbLevelsByHeightAndKeepForkPairsApart()
    {
        GameFixture.Boot();
        GameObject root = new GameObject("TestMaps");
        Action<int, MapType, int> add = (level, type, n) => Segments(root.transform, level, type, n);
        // Level 0 gets only the two normal segments that draw 0 can pick.
        add(0, MapType.Normal, 2);
        for (int l = 1; l <= 5; l++) add(l, MapType.Normal, 3);
        // Two fork pairs and two bridge pairs on a level: a pair is used once, then another type is drawn.
        add(3, MapType.Forks, 4);
        // Level 5 has just one fork pair, which the count of 2 below confirms after loading.
        add(5, MapType.Forks, 2);
        add(2, MapType.Brigde, 4);
        add(4, MapType.Brigde, 4);
        MapLoadManger.GetInstance().LoadStaticMapRes(root);
        Assert.Equal(2, MapLoadManger.GetInstance().GetMapList(MapType.Forks, 5).Count);

        // First map: draws 1 to 5 are level 1, 6 to 10 level 2, 11 to 20 level 3, 21 to 30 level
        // 4, later ones level 5; draw 15 expects 3.
        Func<int, int> first = i => i <= 5 ? 1 : i <= 10 ? 2 : i <= 20 ? 3 : i <= 30 ? 4 : 5;
        // Second map: 1 to 10 gives 1, 11 to 30 gives 2, 31 to 60 gives 3, 61 to 100 gives 4, and
        // draws from 101 on give 5.
        Func<int, int> second = i => i <= 10 ? 1 : i <= 30 ? 2 : i <= 60 ? 3 : i <= 100 ? 4 : 5;
        int forks = 0;
        // Fork placement is random, so many long runs are drawn; 40 runs of 90 draws and 10 runs
        // of 130 must yield more than 50 forks in all.
        for (int run = 0; run < 40; run++) forks += DrawRun(30001, 90, first);
        for (int run = 0; run < 10; run++) forks += DrawRun(30002, 130, second);
        Assert.True(forks > 50);
    }

    [Fact]
    public void PageStackHidesCoveredPagesAndBlursWhileTwoAreStacked()
    {
        GameFixture.Boot();
        UIManger ui = UIManger.M_Instance;
        // After closeAllUI only the bottom page is left, and with a single page the blur
        // (MapEffect) is off.
        ui.closeAllUI();
        List<UIPage> stack = (List<UIPage>)GameFixture.Get(ui, "UICurrentList");
        Assert.Single(stack);
        UIPage bottom = stack[0];
        Assert.False(ui.MapEffect.enabled);
        // GetUI returns the very instance kept in UIViewList, not a new page.
        Assert.Same(ui.UIViewList.Find(p => p is RankUI), ui.GetUI<RankUI>());

        // With two pages stacked both stay visible and the blur turns on.
        SetUI set = ui.OpenUI<SetUI>();
        Assert.True(set.gameObject.activeSelf && bottom.gameObject.activeSelf);
        Assert.True(ui.MapEffect.enabled);
        // A third page hides the one below it; closing it shows that one again and keeps the blur.
        RankUI rank = ui.OpenUI<RankUI>();
        Assert.False(set.gameObject.activeSelf);
        Assert.True(rank.gameObject.activeSelf && bottom.gameObject.activeSelf);
        ui.CloseUI<RankUI>();
        Assert.False(rank.gameObject.activeSelf);
        Assert.True(set.gameObject.activeSelf);
        Assert.True(ui.MapEffect.enabled);
        // Reopening a stacked page moves it to the top instead of adding it twice.
        ui.OpenUI<RankUI>();
        ui.OpenUI<SetUI>();
        // The stack keeps its order: reopening RankUI then SetUI gives bottom, rank, set, with set
        // on top.
        Assert.Equal(new List<UIPage> { bottom, rank, set }, stack);
        Assert.True(set.gameObject.activeSelf);
        Assert.False(rank.gameObject.activeSelf);
        // A page opened outside the stack neither hides nor blurs; closing it only hides it.
        ui.closeAllUI();
        Assert.Equal(new List<UIPage> { bottom }, stack);
        Assert.False(set.gameObject.activeSelf || rank.gameObject.activeSelf);
        Assert.False(ui.MapEffect.enabled);
        // Passing false opens the confirm page outside the stack, so the stack and the blur are
        // left as they were.
        ConfirmUI confirm = ui.OpenUI<ConfirmUI>(false);
        Assert.True(confirm.gameObject.activeSelf && bottom.gameObject.activeSelf);
        Assert.False(ui.MapEffect.enabled);
        ui.CloseUI<ConfirmUI>();
        Assert.False(confirm.gameObject.activeSelf);
        Assert.Equal(new List<UIPage> { bottom }, stack);
        // Closing down to one page turns the blur off.
        ui.OpenUI<SetUI>();
        ui.CloseUI<SetUI>();
        Assert.False(ui.MapEffect.enabled);
        Assert.True(bottom.gameObject.activeSelf);
    }

    [Fact]
    public void ARestartWithTheSkinArrestedSwitchesToAFreeOwnedSkin()
    {
        GameFixture.Boot();
        PlayDataManger pd = PlayDataManger.GetInst();
        Assert.Equal(20001, pd.GetSelectRoleID());
        // 20002 is added to the owned list in memory only, without SaveRoleList; the restart uses
        // that list.
        pd.GetRoleList().Add(20002);
        // Second arrest of 20001, stored ten seconds ago, so the test needs its lock to be still
        // running at the restart.
        pd.SaveRoleArrestInfo(20001, 2, Now - 10);
        Gm.GameRestart(true);
        GameFixture.Do("wait 0.5");
        // m_roleSelectID is read by name; the model shown is the child named after the skin id.
        Assert.Equal(20002, (int)GameFixture.Get(Gm, "m_roleSelectID"));
        Assert.True(MainRole.transform.Find("20002").gameObject.activeSelf);
        // No bail page, because an owned skin that is not arrested was found.
        Assert.DoesNotContain("BailRoleUI", GameFixture.Pages);
        // Once the arrest is over the selected skin is used again.
        pd.FreeRole(20001);
        Gm.GameRestart(true);
        GameFixture.Do("wait 0.5");
        Assert.Equal(20001, (int)GameFixture.Get(Gm, "m_roleSelectID"));
        GameFixture.NoException();
    }

    [Fact]
    public void CompletingAMapsAchievementsOpensTheNextOpenMapOnly()
    {
        GameFixture.Boot();
        PlayDataManger pd = PlayDataManger.GetInst();
        List<AchievementInfo> first = AchievementInfo.GetMapAchievement(30001);
        // Every row of the first map except the last is completed, so the check on opening the
        // page must not open a map yet.
        for (int i = 0; i < first.Count - 1; i++) first[i].curValue = first[i].value;
        GameFixture.Do("click Achievement_Btn");
        Assert.Contains("MapSelectUI", GameFixture.Pages);
        Assert.Equal(new List<int> { 30001 }, pd.GetOpenMapIdList());
        GameFixture.Do("click Close_Btn");
        first[first.Count - 1].curValue = first[first.Count - 1].value;
        GameFixture.Do("click Achievement_Btn");
        Assert.Equal(new List<int> { 30001, 30002 }, pd.GetOpenMapIdList());
        // Open maps are saved as ids joined with "|".
        Assert.Equal("30001|30002", PlayerPrefs.GetString("OpenMaps"));
        // The map after 30002 is closed in the table: completing 30002 opens nothing.
        foreach (AchievementInfo a in AchievementInfo.GetMapAchievement(30002)) a.curValue = a.value;
        // Makes 30002 the current map, so the completion check runs for it and its closed next
        // map.
        pd.SetCurMapId(30002);
        GameFixture.Do("click Close_Btn", "click Achievement_Btn");
        Assert.Equal(new List<int> { 30001, 30002 }, pd.GetOpenMapIdList());
        GameFixture.NoException();
    }

    // The bail achievement counts the bailed skin, not the player's uid.
    [Fact]
    public void BailByAdCountsTheBailedSkinsAchievement()
    {
        GameFixture.Boot();
        // A non-zero uid makes sure the row counts the bailed skin and cannot match the uid by
        // chance.
        Assert.NotEqual(0u, MapConfig.PlayerData.uid);
        // First arrest stored at the current time, so the skin is locked and the restart offers
        // bail.
        PlayDataManger.GetInst().SaveRoleArrestInfo(20001, 1, Now);
        Gm.GameRestart(true);
        GameFixture.Do("wait 0.5");
        Assert.Contains("BailRoleUI", GameFixture.Pages);
        Assert.Equal(0, AchievementInfo.GetAchievementItem(10005).curValue);
        // The ad button is followed by a two-second wait before the bail is checked.
        GameFixture.Do("click Video_Btn", "wait 2");
        Assert.False(PlayDataManger.GetInst().isBeArrest(20001));
        Assert.Equal(1, AchievementInfo.GetAchievementItem(10005).curValue);
        Assert.DoesNotContain("BailRoleUI", GameFixture.Pages);
    }

    // The confirm page's close closes the confirm page and leaves the shop open.
    [Fact]
    public void ConfirmCloseClosesTheConfirmPage()
    {
        GameFixture.Boot();
        GameFixture.Do("click Shop_Btn");
        ShopUI shop = UIManger.M_Instance.GetUI<ShopUI>();
        Transform cell = null;
        foreach (UIButton b in shop.GetComponentsInChildren<UIButton>())
            if (b.transform.parent.name == "20002" && b.gameObject.activeInHierarchy && b.onClick != null && b.onClick.Method.Name == "RoleBuyItemClick") cell = b.transform;
        Assert.NotNull(cell);
        Engine.Click(cell.gameObject);
        GameFixture.Do("wait 0.5");
        ConfirmUI confirm = UIManger.M_Instance.GetUI<ConfirmUI>();
        Assert.True(confirm.gameObject.activeSelf);
        // The path names ConfirmUI so the click reaches the confirm page's close and not the
        // shop's.
        GameFixture.Do("click ConfirmUI/Close_Btn", "wait 0.5");
        Assert.False(confirm.gameObject.activeSelf);
        Assert.Contains("ShopUI", GameFixture.Pages);
        GameFixture.NoException();
    }

    // Every fifth touch plays act_bq2 only when the touches are quick (within FivePaEffectLimitTime).
    [Fact]
    public void OnlyQuickTouchesPlayTheFifthTouchEffect()
    {
        GameFixture.Boot();
        GameFixture.Do("tap", "wait 0.5");
        // The first segment of the running map, taken after the tap has started play.
        MapControl map = ((List<MapControl>)GameFixture.Get(Gm, "CurrentMapList"))[0];
        SkeletonGraphic bq = MainRole.transform.Find("bq").GetComponent<SkeletonGraphic>();
        Func<bool> touch = () =>
        {
            // Clearing the tracks first means that only an animation started by this touch can be
            // seen.
            bq.AnimationState.ClearTracks();
            GameObject laoshi = new GameObject("Laoshi");
            laoshi.transform.SetParent(map.transform, false);
            Gm.BeHitMapElement(1, laoshi.transform, map);
            return bq.AnimationState.GetCurrent(0) != null && bq.AnimationState.GetCurrent(0).Animation.Name == "act_bq2";
        };
        // Six touches, each one FivePaEffectLimitTime + 1 seconds after the last, so none play the
        // effect, and the quick series below starts on its own.
        for (int i = 0; i < 6; i++)
        {
            Assert.False(touch(), "slow touch " + i);
            Engine.Run(MapConfig.FivePaEffectLimitTime + 1);
        }
        // FivePaEffectLimitTimes - 1 touches 0.2 s apart do not play it; the touch after them, the
        // FivePaEffectLimitTimes-th quick one, does.
        for (int i = 1; i < MapConfig.FivePaEffectLimitTimes; i++)
        {
            Assert.False(touch(), "quick touch " + i);
            Engine.Run(0.2f);
        }
        Assert.True(touch());
        GameFixture.NoException();
    }

    // The sound toggle's mute holds after a restart of the program.
    [Fact]
    public void MuteSetInTheSettingsHoldsAfterARestart()
    {
        GameFixture.Boot();
        // The sound toggle on the pause page mutes both music and effects at once.
        GameFixture.Do("tap", "wait 0.3", "click Pause_Btn", "click Sound_Btn");
        Assert.True(TEMusicManger.Instance().MuteMusic && TEMusicManger.Instance().MuteEffect);
        // Boot(true) boots again, and the mute must come back from what was saved.
        GameFixture.Boot(true);
        Assert.True(TEMusicManger.Instance().MuteMusic);
        Assert.True(TEMusicManger.Instance().MuteEffect);
        // Toggling again after the restart unmutes, and the unmute must hold after the next boot
        // too.
        GameFixture.Do("tap", "wait 0.3", "click Pause_Btn", "click Sound_Btn");
        Assert.False(TEMusicManger.Instance().MuteMusic);
        GameFixture.Boot(true);
        Assert.False(TEMusicManger.Instance().MuteMusic || TEMusicManger.Instance().MuteEffect);
        GameFixture.NoException();
    }
}
