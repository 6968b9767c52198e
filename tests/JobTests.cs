using System.Collections.Generic;
using System.Linq;
using command;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameFixture;

// One test a job, driven by the Player's commands; game and server state are read only to check results.
public class JobTests
{
	static GameManger Gm { get { return GameManger.M_Instance; } }
	static MoveControl MainRole { get { return (MoveControl)Get(Gm, "MainRole"); } }
	static T Page<T>() { return UIManger.M_Instance.GetUI<T>(); }
	static udata Server { get { return ServerPlayer(MapConfig.PlayerData.uid); } }

	// Taps every `wait` seconds until the count is done or a page ends the run.
	static void Play(int taps, string wait = "0.5")
	{
		for (int i = 0; i < taps && !Pages.Contains("RecoverUI") && !Pages.Contains("EndGameUI"); i++) Do("tap", "wait " + wait);
	}

	// Stands still until the chasers end the run (or the time is up).
	static void Idle(int seconds)
	{
		for (int i = 0; i < seconds * 2 && !Pages.Contains("RecoverUI") && !Pages.Contains("EndGameUI"); i++) Do("wait 0.5");
	}

	static bool Active(Component c) { return c.gameObject.activeInHierarchy; }

	// The segment types a level draws from. The draw is random: a test that climbs past level 2 (segment 6 on 30001)
	// takes out the building site, whose open edge a steady climb can walk off, or keeps only it.
	static Dictionary<MapType, List<GameObject>> Draws(int level)
	{
		return ((Dictionary<int, Dictionary<MapType, List<GameObject>>>)Get(MapLoadManger.GetInstance(), "MapDataObj"))[level];
	}

	// Map 30002 is opened by its achievements; a test opens it through PlayDataManger and picks it as a person does.
	static void SwitchMap(int mapId)
	{
		List<int> open = PlayDataManger.GetInst().GetOpenMapIdList();
		if (!open.Contains(mapId)) open.Add(mapId);
		PlayDataManger.GetInst().SaveOpenMapIdList();
		Do("click Achievement_Btn", "click MapSelectUI/mapLayoutList/" + mapId, "click Close_Btn");
	}

	[Fact]
	public void Job01_StartLoadsTheGameAndLogsIn()
	{
		Boot();
		NoException();
		string shown = Show();
		Assert.Contains("pages: MainUI LoadingUI", shown);
		MainUI main = Page<MainUI>();
		Assert.True(Active(main.Shop_Btn) && Active(main.Achievement_Btn) && !Active(main.Pause_Btn));
		Assert.True(Page<LoadingUI>().ClickObj.activeInHierarchy);
		Assert.Equal(0, Floor);
		Assert.True(Gm.CurrentMapList.Count >= 3, "first segments placed: " + Gm.CurrentMapList.Count);
		AudioSource bg = TEMusicManger.Instance().GetAudioSourceBySubName("BGMusic");
		Assert.True(bg != null && bg.isPlaying && bg.clip.name == "BGMusic_Main");
		udata me = Server;
		Assert.NotNull(me);
		Assert.Equal(me.name, MapConfig.PlayerData.name);
		Assert.Equal((int)me.golds, Coins);
		Assert.Equal(me.equipid.ToString(), MainRole.roleSpin.name);
		Assert.Contains("floor: 0  coins: " + me.golds, shown);
	}

	[Fact]
	public void Job02_TapsClimbFloorsAndLoadNewSegments()
	{
		Boot();
		Draws(2).Remove(MapType.GongDi);
		float topAtStart = Gm.CurrentMapList.Max(m => m.transform.localPosition.y);
		Do("tap", "wait 0.5");
		Assert.False(Page<LoadingUI>().ClickObj.activeInHierarchy);
		Assert.True(Active(Page<MainUI>().Pause_Btn) && !Active(Page<MainUI>().Shop_Btn));
		Assert.True(Gm.atkFrameMgr.gameObject.activeSelf);
		int last = Floor, before = Floor - 1;
		// Up through a fork pair: the floor count keeps rising on either branch (a landing on the shared junction cell may count one tap late).
		for (int i = 0; i < 220; i++)
		{
			Do("tap", "wait 0.5");
			Assert.True(Floor > before, "floor rises over every two taps: " + before + " " + last + " -> " + Floor);
			before = last;
			last = Floor;
		}
		Assert.Contains("MainUI/JumpHighNum_SN: " + last, Show());
		Assert.True(Gm.CurrentMapList.Max(m => m.transform.localPosition.y) > topAtStart, "segments placed above the first ones");
		Dictionary<string, List<MapControl>> passed = (Dictionary<string, List<MapControl>>)Get(Gm, "CycleMapList");
		Assert.True(passed.Values.Sum(l => l.Count) > 0, "passed segments recycled");
		Assert.True(passed.Values.Any(l => l.Any(m => m.mapType == MapType.Forks)), "a fork passed");
		int combo = 0;
		for (int i = 0; i < 6; i++) { Do("tap", "wait 0.1"); combo = Mathf.Max(combo, MainRole.CombatJumpTimes); }
		Assert.True(combo > 1, "quick taps make combo jumps");
		// A steady quicker rhythm climbs on without a fall.
		last = Floor;
		Play(60, "0.3");
		Assert.True(Floor > last + 50 && Pages.SequenceEqual(new[] { "MainUI", "LoadingUI" }), "floor " + last + " -> " + Floor + ", " + string.Join(",", Pages));
		NoException();
	}

	[Fact]
	public void Job03_MapItemsPayCoinsAndThePrisonCountsDown()
	{
		Boot();
		Draws(2).Remove(MapType.GongDi);
		System.Func<int> girls = () => AchievementInfo.GetMapAchievement(30001).Where(a => a.desc.Contains("女孩")).Sum(a => a.curValue);
		for (int i = 0; i < 600 && (girls() == 0 || Gm.MainRolePaSonNum == 0) && !Pages.Contains("EndGameUI"); i++) Do("tap", "wait 0.4");
		Assert.True(girls() > 0, "girl achievements progress; floor " + Floor + ", " + string.Join(",", Pages));
		Assert.True(Gm.MainRolePaSonNum > 0, "a touch paid a coin; floor " + Floor + ", " + string.Join(",", Pages));
		Assert.Equal(Gm.MainRolePaSonNum, Coins);
		Assert.StartsWith("完成成就:", Page<MainUI>().AchCompleteDesc.text);

		Boot();
		SwitchMap(30002);
		Assert.True(Page<MainUI>().goPrisonCDTime.activeInHierarchy);
		Do("tap", "wait 1");
		string first = Page<MainUI>().GameCDTime_SN.NumString;
		Play(4);
		Assert.NotEqual(first, Page<MainUI>().GameCDTime_SN.NumString);
		NoException();

		// Floors whose full windows stand apart (no two side by side) build without the two-cell prop.
		Boot();
		Draws(2).Remove(MapType.GongDi);
		for (int l = 1; l <= 5; l++)
			foreach (GameObject g in Draws(l)[MapType.Normal]) g.GetComponent<MapControl>().BGInfoList.RemoveAll(b => b.unitPos.x == 0);
		Play(70, "0.4");
		Assert.True(Floor > 50, "floor " + Floor);
		NoException();
	}

	[Fact]
	public void Job04_ChasersReplayJumpsAndArrest()
	{
		Boot();
		Draws(2).Remove(MapType.GongDi);
		Play(5);
		Do("wait 7");
		List<MoveControl> followers = ((List<MoveControl>)Get(Gm, "RolesList")).Where(r => r.m_roleType == 2).ToList();
		Assert.NotEmpty(followers);
		Vector3 at = followers[0].transform.localPosition;
		Do("wait 0.5");
		Assert.NotEqual(at, followers[0].transform.localPosition);
		Idle(20);
		Assert.Equal(1, (int)Get(Gm, "m_dieType"));
		Assert.Contains("EndGameUI", Pages);
		Assert.True(Page<EndGameUI>().m_confiscateIcon.activeSelf);

		// The next run: a door lets out a walker from the pool the chasers went back to; it does not arrest.
		PlayDataManger.GetInst().FreeRole(20001);
		Do("click EndGameUI/Start_Btn");
		for (int i = 0; i < 300 && MainRole.m_curMapCtrl.transform.Find("Door") == null && Pages.Count == 2; i++) Do("tap", "wait 0.5");
		Transform door = MainRole.m_curMapCtrl.transform.Find("Door");
		// The door's touch, as the role's probe hands it to the game when it walks into it.
		if (door.gameObject.activeSelf) Gm.BeHitMapElement(MainRole.m_moveXDir, door, MainRole.m_curMapCtrl);
		Assert.Contains((List<MoveControl>)Get(Gm, "RolesList"), r => r.name.StartsWith("FollowRole") && r.m_curMapCtrl != null && r.m_roleType == 0);
		Play(20);
		Assert.Equal(new List<string> { "MainUI", "LoadingUI" }, Pages);
		NoException();
	}

	[Fact]
	public void Job05_GameOverOpensTheRightPageAndSendsTheScore()
	{
		Boot();
		Play(5);
		Idle(30);
		Assert.Equal(new List<string> { "MainUI", "EndGameUI", "LoadingUI" }, Pages);
		Assert.Equal("5", Page<EndGameUI>().GetClimb_Num_Text.NumString);
		Assert.Equal("x0", Page<EndGameUI>().GetPa_Num_Text.text);
		Do("wait 0.2");
		Assert.Equal(5u, Server.scores.Find(s => s.mapid == 30001).maxscore);
		// The arrest is recorded on the skin, and the run switches to a free one (none left: the first skin).
		Assert.Equal(1L, PlayDataManger.GetInst().GetRoleArrestInfo(20001)[0]);
		Assert.True(PlayDataManger.GetInst().isBeArrest(20001));
		Assert.Equal(20001, PlayDataManger.GetInst().GetSelectRoleID());

		Do("click Start_Btn");
		Play(12);
		Idle(30);
		Assert.Contains("RecoverUI", Pages);
		Do("click Close_Btn", "wait 0.2");
		Assert.Contains("EndGameUI", Pages);
		Assert.Equal(Page<EndGameUI>().GetClimb_Num_Text.NumString, Server.scores.Find(s => s.mapid == 30001).maxscore.ToString());
		Assert.True(PlayDataManger.GetInst().maxMapScore[30001] >= 12);
		NoException();

		// A run that stops on a building-site storey (only those on level 2) falls or leaves the frame: no arrest, the paid
		// revive offered, and the run's coins sent with the score.
		Boot();
		Draws(2).Remove(MapType.Normal);
		for (int i = 0; i < 100 && MainRole.m_curMapCtrl.mapType != MapType.GongDi && Pages.Count == 2; i++) Do("tap", "wait 0.5");
		Assert.True(Floor > 10);
		Idle(30);
		Assert.Contains("RecoverUI", Pages);
		Assert.Equal(0, (int)Get(Gm, "m_dieType"));
		Assert.True(Active(Page<RecoverUI>().Recover_Btn));
		int coins = Gm.MainRolePaSonNum, floors = Floor;
		Do("click Close_Btn", "wait 0.2");
		Assert.Contains("EndGameUI", Pages);
		Assert.Contains(ServerLog, l => l.Contains("action=gameend&uid=" + Server.uid + "&coins=" + coins + "&floors=" + floors + "&"));
		Assert.DoesNotContain(ServerLog, l => l.StartsWith("action=switchskin"));
		Assert.Equal((uint)coins, Server.golds);
		Assert.False(PlayDataManger.GetInst().isBeArrest(20001));
		NoException();
	}

	[Fact]
	public void Job06_ReviveWithCoinsOrAnAd()
	{
		// An arrest above NeedRecoverHigh: only the ad revive, once; the next arrest goes to the end page.
		Boot();
		Play(12);
		Idle(30);
		Assert.Contains("RecoverUI", Pages);
		Assert.False(Active(Page<RecoverUI>().Recover_Btn));
		int floors = MainRole.JumpHighTimes;
		Do("click Video_Btn", "wait 3");
		Assert.True(MainRole.JumpHighTimes >= floors + 10);
		Assert.DoesNotContain("RecoverUI", Pages);
		Play(4);
		Assert.True(Floor > floors + 10);
		Idle(30);
		Assert.Equal(new List<string> { "MainUI", "EndGameUI", "LoadingUI" }, Pages);

		// A run that ends without an arrest: the prison map's timeout, climbing slowly (no chasers, no patrols below floor 30).
		Boot();
		SwitchMap(30002);
		Play(12);
		for (int i = 0; i < 30 && !Pages.Contains("RecoverUI"); i++) Do("tap", "wait 4");
		Assert.Contains("RecoverUI", Pages);
		Assert.Equal(0, (int)Get(Gm, "m_dieType"));
		// Too few coins: the tip and the coin packs; a pack bought (paid by this test's own call) gives the coins.
		string shown = Do("click Recover_Btn", "show");
		Assert.Contains("你的金币不足，需要充值", shown);
		Assert.Contains("PaBuyUI", Pages);
		Activity.PayForTest = true;
		Do("click PaBuyUI/PaList_Grid/0/Click_Btn", "wait 0.5", "click PaBuyUI/Close_Btn");
		Assert.Equal(600, Coins);
		floors = MainRole.JumpHighTimes;
		Do("click Recover_Btn", "wait 3");
		Assert.Equal(500, Coins);
		Assert.Equal(500u, Server.golds);
		Assert.True(MainRole.JumpHighTimes >= floors + 10, "climbed 10+ floors: " + floors + " -> " + MainRole.JumpHighTimes);
		// The run-out countdown starts again, so the revived run goes on.
		Play(4);
		Assert.DoesNotContain("RecoverUI", Pages);
		Assert.True((float)Get(Gm, "m_gameCdTime") > 50f);

		NoException();
	}

	[Fact]
	public void Job07_EndPageRestartsAndOpensEachPage()
	{
		Boot();
		Play(3);
		Idle(30);
		foreach (string[] b in new[] { new[] { "Setting_Btn", "SetUI" }, new[] { "Rank_Btn", "RankUI" }, new[] { "Shop_Btn", "ShopUI" }, new[] { "PaBuy_Btn", "PaBuyUI" } })
		{
			Do("click EndGameUI/" + b[0]);
			Assert.Contains(b[1], Pages);
			Do("click Close_Btn");
			Assert.DoesNotContain(b[1], Pages);
		}
		int games = PlayDataManger.GetInst().GetGameTimes();
		Do("click EndGameUI/Start_Btn");
		Assert.DoesNotContain("EndGameUI", Pages);
		Assert.Equal(0, Floor);
		Assert.True(Gm.inParpareGame());
		Assert.Equal(games + 1, PlayDataManger.GetInst().GetGameTimes());
		NoException();
		// The game count goes on after a restart of the program.
		Boot(keepPrefs: true);
		Assert.Equal(games + 2, PlayDataManger.GetInst().GetGameTimes());
	}

	[Fact]
	public void Job08_PauseSoundAndRename()
	{
		Boot();
		// A button with the music sound type plays its click and leaves the music on.
		UIButton.TruesBtnSoundCalled(TEAudioType.BGMusic);
		Do("wait 0.1");
		Assert.Equal("BGMusic_Main", TEMusicManger.Instance().GetAudioSourceBySubName("BGMusic").clip.name);
		Assert.True(TEMusicManger.Instance().GetAudioSourceBySubName("BGMusic").isPlaying);
		Do("tap", "wait 0.5", "click Pause_Btn");
		Assert.Contains("SetUI", Pages);
		Vector3 at = MainRole.transform.localPosition;
		Do("wait 1");
		Assert.Equal(at, MainRole.transform.localPosition);
		Do("click Close_Btn");
		Assert.DoesNotContain("SetUI", Pages);
		Do("wait 0.5");
		Assert.NotEqual(at, MainRole.transform.localPosition);

		Do("click Pause_Btn", "click Sound_Btn");
		Assert.True(TEMusicManger.Instance().MuteMusic && TEMusicManger.Instance().MuteEffect);
		AudioSource bg = TEMusicManger.Instance().GetAudioSourceBySubName("BGMusic");
		Assert.False(bg != null && bg.isPlaying, "music stopped");
		Assert.True(Page<SetUI>().Sound_Obj.activeSelf);
		Do("click Effect_Btn");
		Assert.Equal(0.5f, Page<SetUI>().Effect_Icon_Img.color.a);

		foreach (string[] c in new[] { new[] { "", "名称不能为空" }, new[] { "fuck", "名称中包含屏蔽字符" }, new[] { "一二三四五六七八九十", "名称最多包含8个字" } })
		{
			Do("click Name_Btn");
			Assert.Contains(c[1], Do("type Name_Input " + c[0], "show"));
		}
		Do("type Name_Input 新名字", "wait 0.2");
		Assert.Equal("新名字", Page<SetUI>().Name_Text.text);
		Assert.Equal("新名字", Server.name);
		Do("click Start_Btn");
		Assert.DoesNotContain("SetUI", Pages);

		Boot(keepPrefs: true);
		Assert.True(TEMusicManger.Instance().MuteMusic && TEMusicManger.Instance().MuteEffect);
		Assert.Null(TEMusicManger.Instance().GetAudioSourceBySubName("BGMusic"));
		Assert.Equal("新名字", MapConfig.PlayerData.name);
		NoException();
	}

	[Fact]
	public void Job09_LeaderboardShowsTheServerRanking()
	{
		Boot();
		Play(4);
		Idle(30);
		Do("click EndGameUI/Rank_Btn", "wait 0.2");
		RankUI rank = Page<RankUI>();
		Assert.Equal(new Color(0.9f, 0.176f, 0.643f), rank.School_Btn.GetComponent<Image>().color);
		Assert.True(rank.Prison_Btn.transform.Find("Mask").gameObject.activeSelf);
		List<RankUI_Model> rows = rank.RankList_Grid.GetComponentsInChildren<RankUI_Model>().ToList();
		List<udata> ranked = ServerPlayers().Select(p => new { p, s = p.scores.Find(x => x.mapid == 30001) })
			.Where(x => x.s != null && x.s.maxweekscore > 0).OrderByDescending(x => x.s.maxweekscore).ThenBy(x => x.p.uid).Select(x => x.p).ToList();
		Assert.Equal(ranked.Select(p => p.name), rows.Select(r => r.Rank_Name_Text.text));
		Assert.Equal(ranked.Select(p => p.scores.Find(x => x.mapid == 30001).maxweekscore.ToString()), rows.Select(r => r.Rank_Scole_Text.text));
		int mine = ranked.FindIndex(p => p.uid == MapConfig.PlayerData.uid);
		Assert.Equal((mine + 1).ToString(), rank.txtMyRank.text);
		Assert.True(rows[mine].Rank_Self_Flag.activeSelf);
		Assert.Equal(1, rows.Count(r => r.Rank_Self_Flag.activeSelf));
		Assert.Equal("4", rank.txtMyScore.text);
		Do("click Prison_Btn");
		Assert.Equal(new Color(0.9f, 0.176f, 0.643f), rank.School_Btn.GetComponent<Image>().color);
		NoException();
	}

	[Fact]
	public void Job10_ShopBuysSelectsAndFreesSkins()
	{
		Boot();
		Do("click Shop_Btn");
		string shown = Show();
		Assert.Contains("ShopUI/RoleBuyList/20002/IconPanel/Name: 运动老王", shown);
		Assert.Contains("ShopUI/RoleBuyList/20002/PricePanel/Text: 300", shown);
		// Too few coins.
		Do("click ShopUI/RoleBuyList/20002/PricePanel", "click ConfirmUI/Confirm_Btn", "wait 0.3");
		Assert.Contains("你的金币不足，需要充值", Show());
		Assert.Contains("PaBuyUI", Pages);
		Activity.PayForTest = true;
		Do("click PaBuyUI/PaList_Grid/0/Click_Btn", "wait 0.5", "click Close_Btn");
		// Enough coins: owned, selected, on the server.
		Do("click ShopUI/RoleBuyList/20002/PricePanel", "click ConfirmUI/Confirm_Btn", "wait 0.3");
		Assert.Contains(20002, PlayDataManger.GetInst().GetRoleList());
		Assert.Equal(20002, PlayDataManger.GetInst().GetSelectRoleID());
		Assert.True(Page<ShopUI>().transform.Find("RoleBuyList/20002/IconPanel/SelectFlag").gameObject.activeSelf);
		Assert.Contains(20002u, Server.items);
		Assert.Equal(20002u, Server.equipid);
		Assert.Equal(300u, Server.golds);
		// Selecting the owned free skin.
		Do("click ShopUI/RoleBuyList/20001/IconPanel", "wait 0.2");
		Assert.Equal(20001u, Server.equipid);
		Assert.True(Page<ShopUI>().transform.Find("RoleBuyList/20001/IconPanel/SelectFlag").gameObject.activeSelf);
		// An arrested skin counts down; the ad frees it. (An arrest comes from a run; set here through the game's own record.)
		PlayDataManger.GetInst().SaveRoleArrestInfo(20001, 1, DateTimeUtil.GetTimeStamp(System.DateTime.Now));
		Do("click Close_Btn", "click Shop_Btn");
		Text cd = Page<ShopUI>().transform.Find("RoleBuyList/20001/ArrestPanel/CD").GetComponent<Text>();
		Do("wait 1.1");
		string t1 = cd.text;
		Do("wait 2");
		Assert.True(Active(cd) && t1 != cd.text, "countdown runs: " + t1 + " -> " + cd.text);
		// Reopened while the countdown runs, the shop counts on.
		Do("click Close_Btn", "click Shop_Btn", "wait 1.1");
		t1 = cd.text;
		Do("wait 2");
		Assert.True(Active(cd) && t1 != cd.text, "countdown runs after a reopen: " + t1 + " -> " + cd.text);
		Do("click ShopUI/RoleBuyList/20001/ArrestPanel", "wait 0.3");
		Assert.False(PlayDataManger.GetInst().isBeArrest(20001));
		Assert.False(Active(cd));
		Assert.StartsWith("完成成就:", Page<MainUI>().AchCompleteDesc.text);
		Assert.Equal(new List<string> { "MainUI", "ShopUI", "LoadingUI" }, Pages);
		NoException();
	}

	[Fact]
	public void Job11_CoinPacks()
	{
		Boot();
		Play(3);
		Idle(30);
		Do("click PaBuy_Btn");
		string shown = Show();
		for (int i = 0; i < MapConfig.PurchaseList.Count; i += 3)
			Assert.Contains("x" + MapConfig.PurchaseList[i + 2] + "\n", shown.Replace("\r", ""));
		Assert.Contains("人民币:30元", shown);
		// Pay closed.
		PlayDataManger.GetInst().isPayOpen = 0;
		Assert.Contains("暂未开放", Do("click PaBuyUI/PaList_Grid/1/Click_Btn", "show"));
		PlayDataManger.GetInst().isPayOpen = 1;
		// Unpaid: an order, then nothing.
		Do("click PaBuyUI/PaList_Grid/1/Click_Btn", "wait 0.5");
		Assert.Contains(ServerLog, l => l.StartsWith("action=payorder"));
		Assert.Equal(0, Coins);
		Assert.Equal(0u, Server.golds);
		// Paid (this test's own call): the pack's coins.
		Activity.PayForTest = true;
		Do("click PaBuyUI/PaList_Grid/1/Click_Btn", "wait 0.5");
		Assert.Equal(1300, Coins);
		Assert.Equal(1300u, Server.golds);
		NoException();
	}

	[Fact]
	public void Job12_MapsAndAchievements()
	{
		Boot();
		Do("click Achievement_Btn");
		string shown = Show();
		Assert.Contains("MapSelectUI/txtCompleteProgress: 0/7", shown);
		Transform list = Page<MapSelectUI>().mapLayoutList.transform;
		Assert.False(list.Find("30001/Content/Lock").gameObject.activeSelf);
		Assert.True(list.Find("30002/Content/Lock").gameObject.activeSelf);
		Do("click MapSelectUI/mapLayoutList/30002");
		Assert.Equal(30001, PlayDataManger.GetInst().GetCurMapId());
		Do("click Close_Btn");
		// Completing every achievement of 30001 (they need random touches: set through the game's table) opens 30002.
		foreach (AchievementInfo a in AchievementInfo.GetMapAchievement(30001)) a.curValue = a.value;
		Do("click Achievement_Btn");
		Assert.Contains("MapSelectUI/txtCompleteProgress: 7/7", Show());
		Assert.Contains(30002, PlayDataManger.GetInst().GetOpenMapIdList());
		Assert.False(list.Find("30002/Content/Lock").gameObject.activeSelf);
		Assert.True(list.Find("30003/Content/Lock").gameObject.activeSelf);
		Do("click MapSelectUI/mapLayoutList/30002", "click Close_Btn");
		Assert.Equal(30002, (int)Get(Gm, "m_curMapId"));
		Assert.True(Gm.m_goMapBg[1].activeSelf && !Gm.m_goMapBg[0].activeSelf);
		Assert.True(TEMusicManger.Instance().GetAudioSourceBySubName("BGMusic").clip.name == "BGMusic_Prison");
		Assert.Equal(0, Floor);
		Assert.True(Page<MainUI>().goPrisonCDTime.activeSelf);
		NoException();
	}

	[Fact]
	public void Job13_BailPageCountsDownAndTheAdFreesTheSkin()
	{
		Boot();
		Play(3);
		Idle(30);
		Assert.Equal(1, (int)Get(Gm, "m_dieType"));
		Do("click EndGameUI/Start_Btn", "wait 0.5");
		Assert.Contains("BailRoleUI", Pages);
		Text cd = Page<BailRoleUI>().txtCdTime;
		string t1 = cd.text;
		Do("wait 2");
		Assert.NotEqual(t1, cd.text);
		Do("click Video_Btn", "wait 2");
		Assert.False(PlayDataManger.GetInst().isBeArrest(20001));
		// The page closes itself: out of the stack, the start view back.
		Assert.DoesNotContain(Page<BailRoleUI>(), (List<UIPage>)Get(UIManger.M_Instance, "UICurrentList"));
		Assert.True(Page<LoadingUI>().ClickObj.activeInHierarchy);
		NoException();
	}
}
