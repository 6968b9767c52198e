/*
 * Runs one climbing run from setup to results. Start loads the static data, creates the lists and
 * the map pool, calls GameRestart(true) and logs in, and from then on FixedUpdate drives each step
 * while InGamingLogic is set. Maps are stacked ten cells high by AddNewMap. LoadMapOne queues them
 * in CurrentMapList or, at a branch point, in ChoiseMapList. ChangeRoleMap moves maps the main
 * role has left into RemoveMapList and then into the name-keyed CycleMapList pool. Hits reported
 * to BeHitMapElement spawn effects, rewards and extra roles, and a fail state or the 30002
 * countdown ends the run in OpenGameEndUI, which either offers a revive (GameRestart(false) plus
 * an elevator climb) or opens the statistics screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using command;
using ProtoBuf;

//游戏管理器
public class GameManger : MonoBehaviour
{
    /// <summary>
    /// Camera follower. GameRestart places it and hands it MainRole, and FixedUpdate calls its
    /// DoLogic with MapConfig.CameraFollowHigh while InClimbHigh is positive and CameraFollowNormal
    /// otherwise.
    /// </summary>
    public MoveCatch CameraCatch;
    /// <summary>
    /// Parent of the main role, the spawned roles and the revive marker. GameRestart moves it to
    /// the last sibling so these draw after the map layers.
    /// </summary>
    public Transform RolesTran;

    /// <summary>
    /// Created once by the first GameRestart(true) and reused afterwards; nearly every method
    /// dereferences it, so none of them may run before Start has finished.
    /// </summary>
    private MoveControl MainRole = null;
    /// <summary>
    /// Holds the main role (m_roleType 1) and every spawned role. EnemyRoleLogic ticks each entry
    /// except type 1 and drops the entries that have failed.
    /// </summary>
    private List<MoveControl> RolesList = null;
    /// <summary>
    /// Set later by the audio callback registered in Start, so it is null until that callback runs;
    /// openWalkAudio and StopWalkAudio check for this.
    /// </summary>
    private AudioSource RoleWalkAudio;
    /// <summary>
    /// Revive marker loaded from "UIPrefab/Fuhuo" on the first full reset. During an elevator climb
    /// it is shown in place of the role's skeleton.
    /// </summary>
    private Transform MainRoleRecoverTran = null;
    /// <summary>
    /// Start of the current touch-combo window in realtime seconds (0 means no window yet).
    /// FivePaRecodeTime counts the touches inside it; see AddHeartNum.
    /// </summary>
    private float FivePaStartTime;
    private float FivePaRecodeTime;

    /// <summary>
    /// Followers start with the normal asset. EnemyRoleLogic swaps in the special one once a
    /// follower is less than 1.5 cells below the main role.
    /// </summary>
    public SkeletonDataAsset FollowRoleNormalAsset;
    public SkeletonDataAsset FollowRoleSpecialAsset;

    /// <summary>
    /// Ticked by EnemyAIJumpLogic. An entry leaves the list when it overlaps the main role or when
    /// its DoLogic returns true.
    /// </summary>
    private List<EnemyControl> EnemyList;
    public AtkFrameManger atkFrameMgr;
    public ElevatorManger elevatorMang;

    public Transform MapTran;
    public GameObject MapAsset;
    public Transform MapBGTran;
    public Transform MapBlankTran;
    public Transform MapElementTran;
    public Transform MapFloorNumTran;
    public Transform MapRolesTran;
    public Transform MapEffTran;

    /// <summary>
    /// Committed path maps, oldest first. The last entry anchors the next map placed by LoadMapOne,
    /// and GameRestart reads entry 0 as the role's starting map.
    /// </summary>
    [HideInInspector]
    public List<MapControl> CurrentMapList = null;
    /// <summary>
    /// Maps of a pending branch point, laid out as branch head then follow-up for each branch.
    /// While it is non-empty, LoadMapOne will not add another branch set.
    /// </summary>
    private List<MapControl> ChoiseMapList = null;
    /// <summary>
    /// Maps the main role has left. AutoCycleMapObj pools the oldest entry once two are waiting, so
    /// the map just left stays visible.
    /// </summary>
    private List<MapControl> RemoveMapList = null;
    /// <summary>
    /// Pool of inactive maps keyed by GameObject name. Each list is taken from the front, so it
    /// works first in, first out.
    /// </summary>
    private Dictionary<string, List<MapControl>> CycleMapList = null;
    public MainUI MainUIScript;

    /// <summary>
    /// Entries are named after map ids. RefreshMapBg activates only the entries whose name equals
    /// the current id, in both arrays.
    /// </summary>
    public GameObject[] m_goMapBg;
    public GameObject[] m_goMapBottom;

    /// <summary>
    /// These backing fields hold only values produced by StaticDataManger.EnValue, so reading them
    /// directly gives the encoded number. Always go through the properties below.
    /// </summary>
    private int _MainRoleCombatJump;
    private int _MainRoleHighNum;
    private int _MainRoleHeartNum;
    private int _MainRolePaGrilNum;
    private int _MainRolePaSonNum;
    /// <summary>
    /// 主角连击跳跃时间
    /// </summary>
    private int MainRoleCombatJump
    {
        // Decodes on every read, so a statement like MainRoleHeartNum += x decodes, adds, and
        // encodes again through the setter.
        get
        {
            return StaticDataManger.DesValue(_MainRoleCombatJump);
        }
        set
        {
            _MainRoleCombatJump = StaticDataManger.EnValue(value);
        }
    }
    /// <summary>
    /// 人物跳跃层数
    /// </summary>
    private int MainRoleHighNum
    {
        // Last floor count shown in the UI. FixedUpdate compares it with MainRole.JumpHighTimes to
        // detect new floors and fire the floor achievements.
        get
        {
            return StaticDataManger.DesValue(_MainRoleHighNum);
        }
        set
        {
            _MainRoleHighNum = StaticDataManger.EnValue(value);
        }
    }
    /// <summary>
    /// 爬金币数量
    /// </summary>
    public int MainRoleHeartNum
    {
        // The coin balance. It is saved with SavePaNum after local changes and replaced by the
        // server's golds whenever refreshUIWithData accepts a response.
        get
        {
            return StaticDataManger.DesValue(_MainRoleHeartNum);
        }
        set
        {
            _MainRoleHeartNum = StaticDataManger.EnValue(value);
        }
    }
    /// <summary>
    /// 摸的女生数量
    /// </summary>
    public int MainRolePaGrilNum
    {
        // Counts every touch in this run, rewarded or not, and is incremented in AddHeartNum.
        get
        {
            return StaticDataManger.DesValue(_MainRolePaGrilNum);
        }
        set
        {
            _MainRolePaGrilNum = StaticDataManger.EnValue(value);
        }
    }
    /// <summary>
    /// 摸的男生数量
    /// </summary>
    public int MainRolePaSonNum
    {
        // Coins earned in this run. The value is sent with GameEndAction and is zeroed first when
        // the run ends with m_dieType 1.
        get
        {
            return StaticDataManger.DesValue(_MainRolePaSonNum);
        }
        set
        {
            _MainRolePaSonNum = StaticDataManger.EnValue(value);
        }
    }

    /// <summary>
    /// Master gate for FixedUpdate. It is false while paused, after a fail, and until the GameStart
    /// coroutine has waited one fixed update after a restart.
    /// </summary>
    private bool InGamingLogic = false;//游戏是否进行中
    /// <summary>
    /// Remaining climb distance in position units, not floors. Any positive value means a revive
    /// climb is running, which blocks jump input, hit handling and fail checks.
    /// </summary>
    private int InClimbHigh = 0;//电梯上升中
    /// <summary>
    /// 是否是游戏中，主要用来判断游戏是否开始
    /// </summary>
    private bool isInGame = false;//是否开始
    /// <summary>
    /// Each revive kind may be used once per run. Both flags are cleared by a full reset and when
    /// the statistics screen opens.
    /// </summary>
    private bool isAdsRecoved = false;
    private bool isPayRecoved = false;
    public static GameManger M_Instance = null;
    /// <summary>
    /// Realtime of the last underwear theft, used to keep at least three seconds between thefts.
    /// </summary>
    private float stealUnderwearTime;
    /// <summary>
    /// Countdown in seconds. Only map 30002 decrements it, and every full reset sets it to 60.
    /// </summary>
    private float m_gameCdTime = 10f;
    /// <summary>
    /// Read from PlayDataManger in Start. resumeGame compares the stored id with this value to
    /// detect a map switch made while paused.
    /// </summary>
    private int m_curMapId = 1;

    void Start()
    {
        // The instance is published before any other setup, so anything created below can already
        // reach it through M_Instance.
        M_Instance = this;
        AchievementInfo.InitAchievementInfo();
        AchievementInfo.LoadAllAchievementValue();
        MapInfo.InitAllMapInfo();
        RolesInfo.InitRolesInfo();

        // The lists must exist before GameRestart(true), which pools their contents, clears them
        // and refills them.
        CurrentMapList = new List<MapControl>();
        ChoiseMapList = new List<MapControl>();
        RemoveMapList = new List<MapControl>();
        CycleMapList = new Dictionary<string, List<MapControl>>();

        RolesList = new List<MoveControl>();
        EnemyList = new List<EnemyControl>();

        m_curMapId = PlayDataManger.GetInst().GetCurMapId();
        // ResLoadManger is attached and published before MapLoadManger loads the static map
        // assets.
        ResLoadManger.M_Instance = gameObject.AddComponent<ResLoadManger>();
        MapLoadManger.GetInstance().LoadStaticMapRes(MapAsset);
        ElementManger.GetInstance().Init();
        // The first full reset builds the maps and MainRole before the login request below, so the
        // login callback can change MainRole's skin.
        GameRestart(true);

        //设置背景音乐
        if (m_curMapId == 30001)
        {
            // Map 30001 plays BGMusic_Main and stops the looping siren. Any other id plays
            // BGMusic_Prison and loops prison_siren; resumeGame repeats this same choice after a
            // map switch.
            TEMusicManger.addMusicEffect(TEAudioType.BGMusic, "BGMusic_Main", true);
            TEMusicManger.StopMusicEffect("prison_siren");
        }
        else
        {
            TEMusicManger.addMusicEffect(TEAudioType.BGMusic, "BGMusic_Prison", true);
            TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "prison_siren", true);
        }
        // The walk clip is loaded asynchronously. The callback stores its AudioSource and starts
        // it, honouring the mute setting.
        TEMusicManger.addMusicEffectSingle(TEAudioType.NormalBtn, "Walk", true, (audioSor) =>
        {
            RoleWalkAudio = audioSor;
            openWalkAudio();
        });
        // Logs in with the device id and a random name. Only retCode 1 decodes a LoginRsp; any
        // other code leaves the locally saved data in place.
        TEPHPClient.getInstance().LoginAction(SystemInfo.deviceUniqueIdentifier, FilterHelper.Manager().getRandomName(), (retCode, stream, requestForm) =>
          {
                if (retCode == 1)
                {
                    ProtobufSerializer serializer = new ProtobufSerializer();
                    command.LoginRsp loginRsp = serializer.Deserialize(stream, null, typeof(command.LoginRsp)) as command.LoginRsp;
                    refreshUIWithData(loginRsp.udata);
                    PlayDataManger.GetInst().SetRoleListBySer(loginRsp.udata.items);
                    PlayDataManger.GetInst().isPayOpen = (int)loginRsp.openpay;

                    //复制玩家个人在各个关卡的 最近一局最高成绩以及最近一周最高成绩
                    Dictionary<int, int> maxScore = PlayDataManger.GetInst().maxMapScore;
                    Dictionary<int, int> maxWeekScore = PlayDataManger.GetInst().maxMapWeekScore;
                    // Both score dictionaries are cleared and rebuilt from the server list. The
                    // entry for the current map is also cached in the two m_curMap fields that
                    // openStatisticsUI compares against.
                    maxScore.Clear();
                    maxWeekScore.Clear();
                    for (int i = 0; i < loginRsp.udata.scores.Count; i++)
                    {
                        maxScore.Add((int)loginRsp.udata.scores[i].mapid, (int)loginRsp.udata.scores[i].maxscore);
                        maxWeekScore.Add((int)loginRsp.udata.scores[i].mapid, (int)loginRsp.udata.scores[i].maxweekscore);
                        if (m_curMapId == (int)loginRsp.udata.scores[i].mapid)
                        {
                            //将所有最大分数缓存
                            m_curMapMaxScore = (int)loginRsp.udata.scores[i].maxscore;
                            m_curMapMaxWeekScore = (int)loginRsp.udata.scores[i].maxweekscore;
                        }
                    }
                }
            });
        RefreshMapBg();

        // Lets the first coin arrival in ShowSafeBomeEffect start the shake tween on the heart
        // icon.
        m_HeartTwComplete = true;
    }
    /// <summary>
    /// 根据udata刷新UI
    /// </summary>
    public void refreshUIWithData(command.udata udata)
    {
        // Ignores null data and any uid of 0 or below. Accepted data becomes MapConfig.PlayerData,
        // whose uid every later server call uses, and its golds overwrite the local balance.
        if (udata != null && udata.uid > 0)
        {
            MapConfig.PlayerData = udata;
            MainRoleHeartNum = Convert.ToInt32(udata.golds);
            PlayDataManger.GetInst().SavePaNum(MainRoleHeartNum);
            MainUIScript.HeartNum_SN.setNumString(MainRoleHeartNum);
            m_roleSelectID = PlayDataManger.GetInst().GetSelectRoleID();
            // The skin is re-read from PlayDataManger, so a role list changed by the server shows
            // up at once.
            MainRole.ChangeSpinSkin(m_roleSelectID);
        }
    }

    /// <summary>
    /// 增加金币
    /// </summary>
    public void AddCoin(int payId)
    {
        // MapConfig.PurchaseList is flat, in groups of three, with the pay id at offset 0 and the
        // coin amount at offset 2. For [a,b,c,d,e,f] and payId d, the result is f. An unknown id
        // adds 0 but still saves and redraws.
        int addCoin = 0;
        for (int i = 0; i < MapConfig.PurchaseList.Count; i += 3)
        {
            if (MapConfig.PurchaseList[i] == payId)
            {
                addCoin = MapConfig.PurchaseList[i + 2];
                break;
            }
        }
        MainRoleHeartNum += addCoin;
        PlayDataManger.GetInst().SavePaNum(MainRoleHeartNum);
        MainUIScript.HeartNum_SN.setNumString(MainRoleHeartNum);
        
    }

    private void JumpActionControl()
    {
        MainUI mainUI = UIManger.M_Instance.OpenUI<MainUI>();
        // onPress is assigned rather than added, so each GameRestart replaces the previous handler
        // instead of stacking them. A press is ignored when the role is hidden, logic is stopped
        // or a climb is running. StartJump is called last through short-circuit evaluation, so it
        // only runs when the other checks pass, and its refusal also ignores the press.
        mainUI.JumpClick_Btn.onPress = (obj) =>
        {
            //电梯运行中或游戏中不能点击
            if (!MainRole.gameObject.activeSelf || !InGamingLogic || InClimbHigh > 0 || !MainRole.StartJump())
            { 
                return;         
            }
            StopWalkAudio();
            if (!isInGame)
            {
                //第一次跳跃开始游戏
                isInGame = true;
                // The first accepted jump starts the run: it shows the pause button, switches the
                // loading UI to the game view and starts atkFrameMgr with true.
                MainUIScript.ShowPauseGame();
                UIManger.M_Instance.GetUI<LoadingUI>().openGameView();
                atkFrameMgr.Init(MainRole, true);
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "StartGame", false);
            }
            else
            {
                // Pitch rises by 0.1 per combo jump: CombatJumpTimes 1 plays at 1.0 and 3 plays at
                // 1.2.
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "Jump", false, 1 + (MainRole.CombatJumpTimes - 1) * 0.1f);
            }
            //将玩家的动作让跟随console跳跃
            foreach (MoveControl follower in RolesList)
            {
                // Each follower (type 2) gets the newest entry of all four of the main role's jump
                // lists, so its lists grow in step and it replays the same path. This relies on
                // StartJump having just appended those entries.
                if (follower.m_roleType == 2)
                {
                    follower.JumpPointList.Add(MainRole.JumpPointList[MainRole.JumpPointList.Count - 1]);
                    follower.JumpMoveDirList.Add(MainRole.JumpMoveDirList[MainRole.JumpMoveDirList.Count - 1]);
                    follower.JumpComTimeList.Add(MainRole.JumpComTimeList[MainRole.JumpComTimeList.Count - 1]);
                    follower.JumpHighPosList.Add(MainRole.JumpHighPosList[MainRole.JumpHighPosList.Count - 1]);
                }
            }
        };
        mainUI.ShowParpreGame();
    }

    /// <summary>
    /// 打开游戏结束界面，展示人物的爬金币数、层数
    /// </summary>
    private void OpenGameEndUI()
    {
        // Clearing isInGame first stops the countdown and keeps FixedUpdate from calling this
        // method again on later steps.
        isInGame = false;
        StopWalkAudio();
        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "Death", false);
        atkFrameMgr.Stop();
        MainRole.SetNormalStatue();
        // Spawned roles are removed at once, without the fade used in EnemyRoleLogic.
        RemoveMoveRoles();

        // A revive is offered only above MapConfig.NeedRecoverHigh floors, and only while one kind
        // is left: the ad revive is unused, or the paid revive is unused and the run did not end
        // by capture (m_dieType 1). After an ad revive, a capture goes straight to statistics.
        if (MainRole.JumpHighTimes > MapConfig.NeedRecoverHigh)
        {
            if (!isAdsRecoved || (!isPayRecoved && m_dieType != 1))
            {
                RecoverUI recoverUI = UIManger.M_Instance.OpenUI<RecoverUI>();
                recoverUI.Close_Btn.onClick = (obj) =>
                {
                    // When the ad revive is unused, closing on game counts 3, 6, 9 and so on plays
                    // an ad first. The server is notified inside the ad callback, while the
                    // statistics screen opens immediately.
                    int gameCount = PlayDataManger.GetInst().GetGameTimes();
                    //由于广告组那边的需要，每三次弹一次广告
                    if (!isAdsRecoved && gameCount >= 3 && gameCount % 3 == 0)
                    {
                        ThridTargetMgr.M_Instance.PlayDaoyoudao(()=> {
                            TEPHPClient.getInstance().OnWatchAdAction(MapConfig.PlayerData.uid, null);
                        });                       
                    }

                    openStatisticsUI();
                };
                // The paid button is hidden once a paid revive has been used, or when the run
                // ended by capture.
                recoverUI.Recover_Btn.gameObject.SetActive(!isPayRecoved&&!(m_dieType==1));
                recoverUI.Recover_Btn.onClick = (obj) =>
                {
                    // With too little balance, the player gets a tip and the buy screen, and
                    // nothing else changes.
                    if (MainRoleHeartNum < MapConfig.NeedRecoverNum)
                    {
                        TipsMngr.getInstance().openTips("你的金币不足，需要充值");
                        UIManger.M_Instance.OpenUI<PaBuyUI>();
                        return;
                    }

                    // The revive request is not awaited. The flag, the restart and the local
                    // deduction happen immediately, and a successful response later overwrites the
                    // balance with the server's golds.
                    TEPHPClient.getInstance().RecoverAction(MapConfig.PlayerData.uid, (retCode, stream, requestForm) =>
                    {
                        if (retCode == 1)
                        {
                            ProtobufSerializer serializer = new ProtobufSerializer();
                            command.ReviveRsp reviveRsp = serializer.Deserialize(stream, null, typeof(command.ReviveRsp)) as command.ReviveRsp;
                            refreshUIWithData(reviveRsp.udata);
                        }
                    });


                    isPayRecoved = true;

                    UIManger.M_Instance.closeAllUI();
                    // GameRestart(false) redraws the old balance, so the two lines after it
                    // correct both the display and the saved value.
                    GameRestart(false);   

                    MainRoleHeartNum -= MapConfig.NeedRecoverNum;
						MainUIScript.HeartNum_SN.setNumString(MainRoleHeartNum);
                        PlayDataManger.GetInst().SavePaNum(MainRoleHeartNum);
                };
                // The video button disappears after an ad revive. Its restart and flag happen only
                // inside the ad-finished callback.
                recoverUI.Video_Btn.gameObject.SetActive(!isAdsRecoved);
                recoverUI.Video_Btn.onClick = (obj) =>
                {
                    ThridTargetMgr.M_Instance.PlayDaoyoudao(()=> {
                        TEPHPClient.getInstance().OnWatchAdAction(MapConfig.PlayerData.uid, null);
                        UIManger.M_Instance.closeAllUI();
                        GameRestart(false);
                        isAdsRecoved = true;
                    });                   
                };
                recoverUI.Recover_Need_Txt.text = MapConfig.NeedRecoverNum.ToString();
            }
            else
            {
                openStatisticsUI();
            }
        }
        else
        {
            openStatisticsUI();
        }
        // Saves the balance on every end path, including the ones that leave a dialog open.
        PlayDataManger.GetInst().SavePaNum(MainRoleHeartNum);
    }

    /// <summary>
    /// 打开统计界面
    /// </summary>
    private void openStatisticsUI()
    {
        // Clearing both flags here gives the next run both revive kinds again.
        isAdsRecoved = false;
        isPayRecoved = false;
        EndGameUI end = UIManger.M_Instance.OpenUI<EndGameUI>();
        end.GetClimb_Num_Text.setNumString(MainRole.JumpHighTimes);
        // A capture confiscates the run's coins: PaSon is zeroed before both the display and
        // GameEndAction, so the server receives 0.
        if (m_dieType == 1)
        {
            MainRolePaSonNum = 0;
            end.dieIcons[0].SetActive(false);
            end.dieIcons[1].SetActive(true);
            end.m_confiscateIcon.SetActive(true);
            end.GetGril_Num_Text.text = "x" + MainRolePaGrilNum.ToString();
            end.GetPa_Num_Text.text = "x" + MainRolePaSonNum;

            //添加逮捕记录
            long[] curBeArrestArr = PlayDataManger.GetInst().GetRoleArrestInfo(m_roleSelectID);
            // Stores the arrest count plus one, wrapping to 1 once the stored count has reached 5
            // (4 becomes 5, 5 becomes 1), together with the current timestamp.
            PlayDataManger.GetInst().SaveRoleArrestInfo(m_roleSelectID, curBeArrestArr[0] >= 5 ? 1 : (curBeArrestArr[0] + 1), DateTimeUtil.GetTimeStamp(System.DateTime.Now));

            // GetNextFreeRoleId returns 0 when no role is free, and then the first entry of
            // RolesInfo.allRolesData is used. The choice is saved locally and sent to the server.
            int nextRoleId = PlayDataManger.GetInst().GetNextFreeRoleId();
            if (nextRoleId == 0)
            {
                MainRole.ChangeSpinSkin(RolesInfo.allRolesData[0].id);
                m_roleSelectID = RolesInfo.allRolesData[0].id;
            }
            else
            {
                MainRole.ChangeSpinSkin(nextRoleId);
                m_roleSelectID = nextRoleId;
            }
            PlayDataManger.GetInst().SaveSelectRoleID(m_roleSelectID);
            TEPHPClient.getInstance().switchSkinAction(MapConfig.PlayerData.uid, m_roleSelectID, null);
        }
        else
        {
            end.dieIcons[0].SetActive(true);
            end.dieIcons[1].SetActive(false);
            end.m_confiscateIcon.SetActive(false);
            end.GetGril_Num_Text.text = "x" + MainRolePaGrilNum.ToString();
            end.GetPa_Num_Text.text = "x" + MainRolePaSonNum;
        }
        AchievementInfo.SaveAllAchievementValue();

        // Reports the coins, floors and map id. A successful response refreshes the UI from the
        // returned udata.
        TEPHPClient.getInstance().GameEndAction(MapConfig.PlayerData.uid, MainRolePaSonNum, MainRole.JumpHighTimes, m_curMapId, (retCode, stream, requestForm) =>
        {
            if (retCode == 1)
            {
                ProtobufSerializer serializer = new ProtobufSerializer();
                command.GameResultRsp gameResRsp = serializer.Deserialize(stream, null, typeof(command.GameResultRsp)) as command.GameResultRsp;
                refreshUIWithData(gameResRsp.udata);
            }
        });

        //校对缓存
        if (MainRole.JumpHighTimes > m_curMapMaxScore)
        {
            // The local best caches are updated without waiting for the server, so the next
            // GameRestart(true) reads the new value from maxMapScore.
            m_curMapMaxScore = MainRole.JumpHighTimes;
            PlayDataManger.GetInst().maxMapScore[m_curMapId] = MainRole.JumpHighTimes;
        }
        if (MainRole.JumpHighTimes > m_curMapMaxWeekScore)
        {
            m_curMapMaxWeekScore = MainRole.JumpHighTimes;
            PlayDataManger.GetInst().maxMapWeekScore[m_curMapId] = MainRole.JumpHighTimes;
        }
    }

    /// <summary>
    /// Skin id of the main role. It is re-read from PlayDataManger on restart, on resume and after
    /// login.
    /// </summary>
    private int m_roleSelectID;             //当前游戏角色皮肤ID
    /// <summary>
    /// FixedUpdate's falling drift runs only while this is 0. PatrolPolice hits and follower
    /// overlaps set it to 1, and GameRestart clears it.
    /// </summary>
    private int m_dieType=0;                 //结算类型 0正常， -1落地死 1被抓

    private bool m_HeartTwComplete;           //图标抖动完成
    /// <summary>
    /// Incremented only in the Jail_Girl_ branch of BeHitMapElement and passed to OneGamePaValue;
    /// it is zeroed on each full reset.
    /// </summary>
    private int oneGamePaTime;                //游戏过程中摸女生的总次数
    /// <summary>
    /// Best score for the current map, filled from login or from maxMapScore and compared against
    /// the floor count when a run ends.
    /// </summary>
    private int m_curMapMaxScore;
    private int m_curMapMaxWeekScore;
    /// <summary>
    /// 游戏重开
    /// </summary>
    public void GameRestart(bool isReset)
    {
        // Runs for both restart kinds, reopening MainUI and installing a fresh jump handler.
        JumpActionControl();

        // Clears the end state so neither the falling drift nor a capture result carries over into
        // the new attempt.
        m_dieType = 0;
        // Moves both role layers last so roles draw over maps and effects created before them.
        MapRolesTran.SetAsLastSibling();
        RolesTran.SetAsLastSibling();
        m_HeartTwComplete = true;
        // The full reset rebuilds everything. The other branch is the revive, which keeps the maps
        // and counters and starts an elevator climb instead.
        if (isReset)
        {
            // Counts runs; the close button's every-third-game ad rule reads this count.
            PlayDataManger.GetInst().AddGameTimes();

            AchievementInfo.SetCurMapTypeAch(PlayDataManger.GetInst().m_curMapId);

            MainRoleHeartNum = PlayDataManger.GetInst().GetPaNum();
            MainRoleHighNum = 0;
            MainRolePaGrilNum = 0;
            MainRolePaSonNum = 0;
            FivePaStartTime = 0;
            FivePaRecodeTime = 0;
            oneGamePaTime = 0;
            isAdsRecoved = false;
            isPayRecoved = false;

            // The cached bests are replaced only when the map has an entry; otherwise the previous
            // values stay.
            if (PlayDataManger.GetInst().maxMapScore.ContainsKey(m_curMapId))
            {
                m_curMapMaxScore = PlayDataManger.GetInst().maxMapScore[m_curMapId];
                m_curMapMaxWeekScore = PlayDataManger.GetInst().maxMapWeekScore[m_curMapId];
            }
            // Every live map goes back into the pool before the lists are cleared, so
            // AddNewMapControl can reuse the objects.
            for (int i = 0; i < CurrentMapList.Count; i++)
            {
                AddCycleObject(CurrentMapList[i]);
            }
            for (int i = 0; i < ChoiseMapList.Count; i++)
            {
                AddCycleObject(ChoiseMapList[i]);
            }
            for (int i = 0; i < RemoveMapList.Count; i++)
            {
                AddCycleObject(RemoveMapList[i]);
            }
            CurrentMapList.Clear();
            ChoiseMapList.Clear();
            RemoveMapList.Clear();

            MapLoadManger.GetInstance().Reset();
            ElementManger.GetInstance().Reset();
            // Three batches are loaded without waits. The ChoiseMapList guard does not yield on
            // empty lists, so the first call runs synchronously, and CurrentMapList[0] below is
            // the single map it adds when its batch is not a branch.
            for (int i = 0; i < 3; i++)
            {
                StartCoroutine(LoadMapOne(false));
            }
            // Set to 60 for every map, but only map 30002 counts it down.
            m_gameCdTime = 60.0f;
            // Start point: horizontally centred and resting half a role height above
            // MapConfig.FrameHeight.
            Vector3 MainRolePos = new Vector3(MapConfig.WinSizeX * 0.5f, MapConfig.RoleSizeY * 0.5f + MapConfig.FrameHeight);
            // The main role is fetched from ElementManger once, marked type 1, published through
            // MoveControl.m_tMainRole and added to RolesList. Later resets only move it.
            if (MainRole == null)
            {
                MainRole = ElementManger.GetInstance().getElement("RolePrefab/", "MainRole", RolesTran, MainRolePos, false).GetComponent<MoveControl>();
                MainRole.m_roleType = 1;
                MoveControl.m_tMainRole = MainRole.transform;
                MainRole.SetRoleSize(new Vector2(36, MapConfig.RoleSizeY));
                RolesList.Add(MainRole);
            }
            else
            {
                MainRole.transform.localPosition = MainRolePos;
            }
            MainRole.m_isFailStatue = false;
            MainRole.JumpHighPosition = 0;
            MainRole.JumpHighTimes = 0;
            MainRole.m_curMapCtrl = CurrentMapList[0];
            MainRole.gameObject.SetActive(true);

            // The revive marker is instantiated once and stays hidden until a climb.
            if (MainRoleRecoverTran == null)
            {
                MainRoleRecoverTran = ((GameObject)Instantiate(Resources.Load("UIPrefab/Fuhuo"), RolesTran)).transform;
            }
            MainRoleRecoverTran.gameObject.SetActive(false);
            // The camera height is computed from the same RoleSizeY and FrameHeight values as the
            // role's start, so both move together if those change.
            CameraCatch.transform.localPosition = new Vector3(0, MapConfig.CameraCatchY + MapConfig.RoleSizeY * 0.5f + MapConfig.FrameHeight * 0.5f, 0);
            CameraCatch.MainRole = MainRole;
            UIManger.M_Instance.GetUI<LoadingUI>().openLoadView();
            // The countdown widget is visible only on map 30002.
            if(m_curMapId==30002)
            {
                MainUIScript.goPrisonCDTime.SetActive(true);
            }else
            {
                MainUIScript.goPrisonCDTime.SetActive(false);
            }

        }
        else
        {
            // The revive climbs to the next multiple of ten floors and then ten more. For example,
            // 23 floors gives (10 - 3 + 10) = 17 cells, ending at 40, and 30 floors gives 20
            // cells, ending at 50. At 0 floors no climb starts.
            int needMap = 10;
            if (MainRole.JumpHighTimes > 0)
            {
                InClimbHigh = (10 - MainRole.JumpHighTimes % 10 + needMap) * (int)MapConfig.CellSpaceY + (int)(MainRole.roleRect.sizeDelta.y * 0.5f);
                MainRole.m_isFailStatue = false;
                InClimbAction(true);
            }
            // On 30002 the countdown returns to 60 only if it ran out; otherwise the remaining
            // time carries into the revived run.
            if (m_curMapId == 30002 && m_gameCdTime <= 0)
                m_gameCdTime = 60.0f;
            MainUIScript.ShowPauseGame();

        }
        // Stopped for both kinds. It restarts at the first jump after a full reset, or in
        // EndClimbAction after a revive.
        atkFrameMgr.Stop();
        m_roleSelectID = PlayDataManger.GetInst().GetSelectRoleID();
        MainRole.ChangeSpinSkin(m_roleSelectID);
        
        MainRole.ChangeSpinAnimate("act_run", true);
        MainUIScript.JumpHighNum_SN.setNumString(MainRoleHighNum);
        MainUIScript.HeartNum_SN.setNumString(MainRoleHeartNum);

        // The arrest check runs only on full resets; a revive keeps the current skin.
        if (isReset)
        {
            //如果皮肤虚拟币 > 0 则判定为被逮捕
            bool isArrest = PlayDataManger.GetInst().isBeArrest(m_roleSelectID);
            if (isArrest)
            {
                //有下一个继续测试
                int nextRoleId = PlayDataManger.GetInst().GetNextFreeRoleId();
                // When the selected skin is arrested, the next free role replaces it. With none
                // free, delayOpenBailRoleUI runs 0.1 s later through Invoke, which finds it by its
                // name string, so renaming that method stops it running.
                if (nextRoleId != 0)
                {
                    m_roleSelectID = nextRoleId;
                    MainRole.ChangeSpinSkin(m_roleSelectID);
                    TEPHPClient.getInstance().switchSkinAction(MapConfig.PlayerData.uid, m_roleSelectID, null);
                }
                else
                {
                    //必须等loading界面消失才弹界面
                    Invoke("delayOpenBailRoleUI", 0.1f);
                }
            }
        }

        // InGamingLogic turns on only after the next fixed update, via GameStart.
        StartCoroutine(GameStart());
    }

    private void delayOpenBailRoleUI()
    {
        // When the player has not jumped yet, the loading UI is switched to the game view before
        // the bail dialog opens.
        if (inParpareGame())
        {
            UIManger.M_Instance.GetUI<LoadingUI>().openGameView();
        }

        BailRoleUI bailRoleUi = UIManger.M_Instance.OpenUI<BailRoleUI>();
        // Starts the dialog's countdown for skin 20001, then selects that skin locally and on the
        // server.
        bailRoleUi.StartArrestCd(20001);
        m_roleSelectID = 20001;
        MainRole.ChangeSpinSkin(m_roleSelectID);
        TEPHPClient.getInstance().switchSkinAction(MapConfig.PlayerData.uid, m_roleSelectID, null);
    }

    /// <summary>
    /// 游戏开始表现
    /// </summary>
    IEnumerator GameStart()
    {
        // Waiting one fixed update lets the maps and role set up by GameRestart settle before
        // FixedUpdate's logic runs.
        yield return new WaitForFixedUpdate();
        InGamingLogic = true;
    }

    /// <summary>
    /// 升层,isStart当结算界面出现后先表现升层,当电梯到达指定层数，结算界面点击后表现升层
    /// </summary>
    private void InClimbAction(bool isStart, int climbStep = 50)
    {
        // With isStart false this is one step of the climb: it advances the position and the floor
        // count. With isStart true it only places the role and the marker.
        if (!isStart)
        {
            // On the last step the step size is clamped to the remainder, and EndClimbAction runs
            // before the move finishes. For example, 70 remaining at step 30 moves 30, 30, then
            // 10.
            if (InClimbHigh <= climbStep)
            {
                climbStep = InClimbHigh;
                EndClimbAction();
            }
            MainRole.JumpHighPosition += climbStep;
            InClimbHigh -= climbStep;
            // Floors are recomputed from position by truncating JumpHighPosition / CellSpaceY.
            MainRole.JumpHighTimes = (int)(MainRole.JumpHighPosition / MapConfig.CellSpaceY);
            // When the climb ends, the role is snapped to the new height and map selection runs at
            // once, so m_curMapCtrl matches before the next step.
            if (InClimbHigh == 0)
            {
                MainRole.transform.localPosition = new Vector3(MainRole.transform.localPosition.x, MainRole.JumpHighPosition);
                MainRoleMapSelect();
            }
        }

        // X is read off the line between the current map's first and end floors at the role's
        // height.
        MapControl curMapControl = MainRole.m_curMapCtrl;
        float moveX = MapConfig.WinSizeX * 0.5f;
        float roleAngle = 0;
        if (curMapControl.mapType != MapType.Brigde)
        {
            // Both floor points are raised by the same 41.5 units, which shifts the line without
            // changing its slope.
            Vector3 PassFirstFloorIn = curMapControl.FirstFloor.localPosition + new Vector3(0, 41.5f, 0);
            Vector3 PassEndFloorIn = curMapControl.EndFloor.localPosition + new Vector3(0, 41.5f, 0);
            // The role's x at height h is (h - minHigh) / slope + first x. For example, first
            // (0,41.5), end (300,341.5) and a map at y 0 give slope 1, so height 141.5 maps to x
            // 100.
            float slope = (PassFirstFloorIn.y - PassEndFloorIn.y) / (PassFirstFloorIn.x - PassEndFloorIn.x);
            float minHigh = curMapControl.transform.localPosition.y + PassFirstFloorIn.y;
            roleAngle = Mathf.Atan2(PassEndFloorIn.y - PassFirstFloorIn.y, PassEndFloorIn.x - PassFirstFloorIn.x) * 180 / Mathf.PI;
            //当落脚点在地板上方时人物在低处时强制设置人物X坐标，否则跳跃平滑计算X坐标
            float useHigh = MainRole.JumpHighPosition < minHigh ? minHigh : (MainRole.JumpHighPosition);
            // Heights below the line's start are clamped to minHigh, so below the first floor the
            // x stays at the first floor's x.
            moveX = (useHigh - minHigh) / slope + PassFirstFloorIn.x;
        }
        else if (curMapControl.mapType == MapType.Brigde)
        {
            // For bridges the line starts at the first floor's right edge, and the height is taken
            // from the whole floor count rather than the raw position.
            Vector3 PassFirstFloorIn = curMapControl.FirstFloor.localPosition + new Vector3(curMapControl.FirstFloor.sizeDelta.x / 2, 41.5f, 0);
            Vector3 PassEndFloorIn = curMapControl.EndFloor.localPosition + new Vector3(0, 41.5f, 0);
            float slope = (PassFirstFloorIn.y - PassEndFloorIn.y) / (PassFirstFloorIn.x - PassEndFloorIn.x);
            roleAngle = Mathf.Atan2(PassEndFloorIn.y - PassFirstFloorIn.y, PassEndFloorIn.x - PassFirstFloorIn.x) * 180 / Mathf.PI;
            //桥梁这边需要每帧计算X坐标
            float useHigh = MainRole.JumpHighTimes * MapConfig.CellSpaceY;
            moveX = (useHigh - (curMapControl.transform.localPosition.y + PassFirstFloorIn.y)) / slope + PassFirstFloorIn.x;
            //当跳跃结束的时候落脚点超过桥梁两头的情况X坐标进行修正
            if (slope > 0)
            {
                if (moveX > PassEndFloorIn.x)
                {
                    moveX = PassEndFloorIn.x;
                }
            }
            if (slope < 0)
            {
                if (moveX < PassEndFloorIn.x)
                {
                    moveX = PassEndFloorIn.x;
                }
            }
            //最后的距离小于一层直接定X坐标
            if (Mathf.Abs(moveX - PassEndFloorIn.x) <= MapConfig.CellSpaceY)
            {
                moveX = PassEndFloorIn.x;
                // In this last stretch each call also advances one full CellSpaceY (capped at the
                // remainder), on top of any advance made at the top of the method.
                if(InClimbHigh>0)
                {
                    climbStep = (int)MapConfig.CellSpaceY;
                    if(InClimbHigh<climbStep)
                        climbStep = InClimbHigh;
                    MainRole.JumpHighPosition += climbStep;
                    InClimbHigh -= climbStep;
                    // A climb that ends here recounts the floors and ends the climb, as above.
                    if (InClimbHigh == 0)
                    {
                        MainRole.JumpHighTimes = (int)(MainRole.JumpHighPosition / MapConfig.CellSpaceY);
                        EndClimbAction();
                    }
                }
            }
        }
        // The map's base floor is its y divided by a ten-cell height, truncated, times 10. A role
        // standing exactly on that floor is pinned to the first floor's x.
        int nowMapHigh = (int)(curMapControl.transform.localPosition.y / (10 * MapConfig.CellSpaceY)) * 10;
        if (MainRole.JumpHighTimes == nowMapHigh)
        {
            moveX = curMapControl.FirstFloor.localPosition.x;
        }
        // Map-local x becomes container x by adding the map's own x.
        moveX += curMapControl.transform.localPosition.x;
        MainRole.transform.localPosition = new Vector3(moveX, MainRole.JumpHighPosition);
        // The first call hides the skeleton and shows the marker at the role's spot, rotated to
        // the floor line's angle from Atan2 in degrees.
        if (isStart)
        {
            //结算界面动画表现
            MainRole.roleSpin.gameObject.SetActive(false);
            MainRoleRecoverTran.gameObject.SetActive(true);
            MainRoleRecoverTran.localPosition = MainRole.transform.localPosition;
            MainRoleRecoverTran.localEulerAngles = new Vector3(0, 0, roleAngle);
        }
        else
        {
            // When the climb is done, the skeleton returns; otherwise the marker keeps following
            // and rotating.
            if (InClimbHigh == 0)
            {
                MainRole.roleSpin.gameObject.SetActive(true);
                MainRoleRecoverTran.gameObject.SetActive(false);
            }
            else
            {
                MainRoleRecoverTran.localEulerAngles = new Vector3(0, 0, roleAngle);
                MainRoleRecoverTran.localPosition = MainRole.transform.localPosition;
            }

        }
    }

    /// <summary>
    /// 升层完成
    /// </summary>
    private void EndClimbAction()
    {
        // Restarts the walk sound, the run animation and atkFrameMgr (with false, unlike the first
        // jump's true), and sets isInGame so jumps count again.
        openWalkAudio();
        //恢复走嘻嘻模式
        MainRole.ChangeSpinAnimate("act_run", true);
        //开始跳跃操作
        isInGame = true;
        atkFrameMgr.Init(MainRole, false);
    }

    /// <summary>
    /// 游戏是否开始
    /// </summary>
    public bool inParpareGame()
    {
        // True between GameStart enabling logic and the first jump. It is also true during a
        // revive climb, since only EndClimbAction sets isInGame again.
        if (InGamingLogic && !isInGame)
            return true;
        return false;
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void pauseGame()
    {
        // Setting timeScale to 0 freezes the main role's skeleton animation along with the logic.
        InGamingLogic = false;
        MainRole.roleSpin.timeScale = 0;
        MainRole.SetNormalStatue();
    }

    /// <summary>
    /// 暂停游戏继续
    /// </summary>
    public void resumeGame()
    {
        InGamingLogic = true;
        MainRole.roleSpin.timeScale = 1;
        //每次开页面默认使用背包的
        //换皮肤只有掉下去的时候才可能换
        m_roleSelectID = PlayDataManger.GetInst().GetSelectRoleID();
        // The skin is re-applied from saved data because it may have been changed while paused.
        MainRole.ChangeSpinSkin(m_roleSelectID);

        //副本监测
        int mapId = PlayDataManger.GetInst().GetCurMapId();
        // A map switch made while paused clears the spawned roles, stores the new id before
        // GameRestart(true) so the maps load for it, then refreshes the backgrounds and music.
        if(mapId!=m_curMapId)
        {
            RemoveMoveRoles();

            m_curMapId = mapId;
            GameRestart(true);
            RefreshMapBg();

            if (m_curMapId == 30001)
            {
                TEMusicManger.addMusicEffect(TEAudioType.BGMusic, "BGMusic_Main", true);
                TEMusicManger.StopMusicEffect("prison_siren");
            }
            else
            {
                TEMusicManger.addMusicEffect(TEAudioType.BGMusic, "BGMusic_Prison", true);
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "prison_siren", true);
            }
        }
    }

    /// <summary>
    /// 开启跑步声音
    /// </summary>
    public void openWalkAudio()
    {
        // Plays only when the source exists, effects are not muted and it is not already playing.
        if (RoleWalkAudio != null)
        {
            if(TEMusicManger.Instance().MuteEffect==false)
            {
                if (!RoleWalkAudio.isPlaying)
                    RoleWalkAudio.Play();
            }
        }
    }

    /// <summary>
    /// 停止跑步声音
    /// </summary>
    public void StopWalkAudio()
    {
        if (RoleWalkAudio != null)
        {
            RoleWalkAudio.Stop();
        }
    }
    /// <summary>
    /// 加载平台
    /// </summary>
    IEnumerator LoadMapOne(bool waitTime = true)
    {
        //防止连续点击电梯多次添加
        if (ChoiseMapList.Count > 0)
        {
            // yield return 0 waits one frame, giving ChangeRoleMap a chance to commit a pending
            // branch.
            yield return 0;
        }
        // A batch of more than one map is a branch point; a single map extends the committed path.
        List<GameObject> nextMaps = MapLoadManger.GetInstance().AddNextRandMap(m_curMapId);
        //防止连续点击电梯多次添加
        if (ChoiseMapList.Count > 0 && nextMaps.Count > 1)
        {
            // A branch arriving while another is still pending is dropped, and a new coroutine
            // retries the whole request, so at most one branch set lives in ChoiseMapList.
            StartCoroutine(LoadMapOne(waitTime));
            yield break;
        }
        List<GameObject> normalMaps = null;
        List<int> freeMapIndexes = null;
        // The free normal-map indices at the current Rand_MapLevel are all of them minus those
        // already used in CurrentMapList and RemoveMapList.
        if (nextMaps.Count > 1)
        {
            normalMaps = MapLoadManger.GetInstance().GetMapList(MapType.Normal);
            freeMapIndexes = new List<int>();
            for (int i = 0; i < normalMaps.Count; i++)
            {
                freeMapIndexes.Add(i);
            }
            for (int i = 0; i < CurrentMapList.Count; i++)
            {
                if (CurrentMapList[i].mapType == MapType.Normal && CurrentMapList[i].mapLevel == MapLoadManger.GetInstance().Rand_MapLevel)
                {
                    freeMapIndexes.Remove(CurrentMapList[i].mapIndex);
                }
            }

            for (int i = 0; i < RemoveMapList.Count; i++)
            {
                if (RemoveMapList[i].mapType == MapType.Normal && RemoveMapList[i].mapLevel == MapLoadManger.GetInstance().Rand_MapLevel)
                {
                    freeMapIndexes.Remove(RemoveMapList[i].mapIndex);
                }
            }
        }
        // Every map in the batch is placed after the last committed map, or at the origin when
        // none exists, so branch heads share one anchor.
        for (int i = 0; i < nextMaps.Count; i++)
        {
            MapControl tempControl = AddNewMapControl(nextMaps[i], MapTran);
            if (CurrentMapList.Count == 0)
            {
                AddNewMap(tempControl, null);
            }
            else
            {
                AddNewMap(tempControl, CurrentMapList[CurrentMapList.Count - 1]);
            }
            if (nextMaps.Count > 1)
            {
                // For forks, the element flag says whether the first floor lies right of the end
                // floor; for other branch maps it is true only for the second branch (i == 1).
                ChoiseMapList.Add(tempControl);
                if (tempControl.mapType == MapType.Forks)
                {
                    StartCoroutine(ElementManger.GetInstance().AddMapElement(tempControl,
                        tempControl.FirstFloor.localPosition.x > tempControl.EndFloor.localPosition.x));
                }
                else
                {
                    StartCoroutine(ElementManger.GetInstance().AddMapElement(tempControl, i == 1));
                }
                // With waitTime set, two fixed updates pass between maps, spreading the
                // instantiation over frames; the reset loads pass false.
                if (waitTime)
                {
                    yield return new WaitForFixedUpdate();
                    yield return new WaitForFixedUpdate();
                }
                // One follow-up per branch, picked as free[i * needRoadNum + j]: branch 1 takes
                // free[1]. When the free list is shorter than that, its last entry is reused.
                int needRoadNum = 1;
                for (int j = 0; j < needRoadNum; j++)
                {
                    UnityEngine.Object mapData = null;
                    if (i * needRoadNum + j >= freeMapIndexes.Count)
                    {
                        mapData = normalMaps[freeMapIndexes[freeMapIndexes.Count - 1]];
                    }
                    else
                    {
                        mapData = normalMaps[freeMapIndexes[i * needRoadNum + j]];
                    }

                    MapControl followUpControl = AddNewMapControl(mapData, MapTran);
                    // Each follow-up is anchored to the newest ChoiseMapList entry, its own branch
                    // head, which yields the head/follow-up pairs ChangeRoleMap expects.
                    AddNewMap(followUpControl, ChoiseMapList[ChoiseMapList.Count - 1]);
                    ChoiseMapList.Add(followUpControl);

                    StartCoroutine(ElementManger.GetInstance().AddMapElement(followUpControl, true));
                    if (waitTime)
                    {
                        yield return new WaitForFixedUpdate();
                        yield return new WaitForFixedUpdate();
                    }
                }
            }
            else
            {
                // A single map joins the committed path directly and gets its elements without
                // waiting.
                CurrentMapList.Add(tempControl);
                StartCoroutine(ElementManger.GetInstance().AddMapElement(tempControl, true));
            }
        }
    }

    /// <summary>
    /// 添加新地图控制
    /// </summary>
    private void AddNewMap(MapControl tempControl, MapControl followControl)
    {
        // Place the map: x offset from the previous map's FollowX, y at its FollowY, and a
        // CherkRect entry area, ten cells high, used by RoleMapSelectControl.
        tempControl.EnableAction(true);
        float followX = 0;
        float followY = 0;
        if (followControl != null)
        {
            followX = followControl.FollowX;
            followY = followControl.FollowY;
        }
        // Offsets are WinSizeX / 2 minus the floor x, so the entry point lands at screen centre.
        // For example, WinSizeX 720 and a first floor at x 100 give 260.
        float FirstInX = tempControl.FirstFloor.localPosition.x;
        float EndInX = tempControl.EndInPos.x;
        // -1 when the first floor is left of the end floor, otherwise 1. It decides which side of
        // the entry area gets the extra cell.
        int padDir = tempControl.FirstFloor.localPosition.x < tempControl.EndFloor.localPosition.x ? -1 : 1;
        int needCell = 0;
        // For forks the entry x moves to the first floor's edge on the padDir side, and needCell 1
        // widens the entry area by one cell.
        if (tempControl.mapType == MapType.Forks)
        {
            FirstInX = tempControl.FirstFloor.localPosition.x + padDir * tempControl.FirstFloor.sizeDelta.x * 0.5f;
            needCell = 1;
        }
        FirstInX = MapConfig.WinSizeX * 0.5f - FirstInX;
        EndInX = MapConfig.WinSizeX * 0.5f - EndInX;

        tempControl.transform.localPosition = new Vector3(followX + FirstInX, followY);
        // For bridges the rect covers half of the first floor plus one CellSpaceX: with padDir -1,
        // from one cell left of the floor centre to its right edge; with padDir 1, from its left
        // edge to one cell past the centre.
        if (tempControl.mapType == MapType.Brigde)
        {
            needCell = 1;
            Vector3 floorSize = new Vector3(tempControl.FirstFloor.sizeDelta.x, tempControl.FirstFloor.sizeDelta.y, 0);
            if (padDir == -1)
            {
                Vector3 rectOffset = tempControl.FirstFloor.localPosition + new Vector3(MapConfig.CellSpaceX * needCell * padDir, -floorSize.y * 0.5f);
                Vector2 rectSize = new Vector2(tempControl.FirstFloor.sizeDelta.x * 0.5f + MapConfig.CellSpaceX * needCell, 10 * MapConfig.CellSpaceY);
                tempControl.CherkRect = new Rect(tempControl.transform.localPosition + rectOffset, rectSize);
            }
            else
            {
                Vector3 rectOffset = tempControl.FirstFloor.localPosition - floorSize * 0.5f;
                Vector2 rectSize = new Vector2(tempControl.FirstFloor.sizeDelta.x * 0.5f + MapConfig.CellSpaceX * needCell, 10 * MapConfig.CellSpaceY);
                tempControl.CherkRect = new Rect(tempControl.transform.localPosition + rectOffset, rectSize);
            }

        }
        else
        {
            // Other maps cover the full first-floor width plus needCell cells, shifted left by
            // those cells when padDir is -1.
            Vector3 floorSize = new Vector3(tempControl.FirstFloor.sizeDelta.x, tempControl.FirstFloor.sizeDelta.y, 0);
            Vector3 rectOffset = tempControl.FirstFloor.localPosition - floorSize * 0.5f + new Vector3(padDir == -1 ? MapConfig.CellSpaceX * needCell * padDir : 0, 0);
            Vector2 rectSize = new Vector2(tempControl.FirstFloor.sizeDelta.x + MapConfig.CellSpaceX * needCell, 10 * MapConfig.CellSpaceY);
            tempControl.CherkRect = new Rect(tempControl.transform.localPosition + rectOffset, rectSize);
        }

        //这次平台的最高位置，为了防止出现空平台后随后一层找不到位置，这边需要用首尾坐标连线，得到小于当前层序号的最高层做为平台位置，这样能保证最近的地板平台能够选到
        tempControl.FollowX = followX + (FirstInX - EndInX);
        // The next map sits exactly ten CellSpaceY higher. For example, followX 0, FirstInX 260
        // and EndInX -40 give FollowX 300.
        tempControl.FollowY = followY + 10 * MapConfig.CellSpaceY;
    }

    /// <summary>
    /// 添加平台对象，回收池
    /// </summary>
    private MapControl AddNewMapControl(UnityEngine.Object data, Transform parent)
    {
        // The pool is tried first. New instances are renamed to the prefab name so
        // AddCycleObject's key matches later GetCycleObject lookups, and FollowX/FollowY are
        // cleared for reused maps.
        MapControl tempControl = GetCycleObject(data.name);

        if (tempControl == null)
        {
            GameObject go = Instantiate(data, parent) as GameObject;
            go.transform.localScale = Vector3.one;
            go.name = data.name;
            tempControl = go.GetComponent<MapControl>();
        }
        tempControl.FollowX = 0;
        tempControl.FollowY = 0;
        tempControl.gameObject.SetActive(true);
        return tempControl;
    }

    /// <summary>
    /// Returns null when the name has no list or the list is empty. Otherwise it takes the oldest
    /// pooled map from the front.
    /// </summary>
    private MapControl GetCycleObject(string name)
    {
        List<MapControl> tempList = null;
        if (CycleMapList.TryGetValue(name, out tempList))
        {
            if (tempList.Count == 0)
            {
                return null;
            }
            MapControl tempControl = tempList[0];
            tempList.RemoveAt(0);
            return tempControl;
        }
        return null;
    }

    /// <summary>
    /// The first use of a name creates its list. The map's elements are released through
    /// ElementManger, and the map is deactivated until reused.
    /// </summary>
    public void AddCycleObject(MapControl mapControl)
    {
        List<MapControl> tempList = null;
        if (!CycleMapList.TryGetValue(mapControl.name, out tempList))
        {
            tempList = new List<MapControl>();
            CycleMapList.Add(mapControl.name, tempList);
        }
        tempList.Add(mapControl);
        //把地图对象的元素回收
        ElementManger.GetInstance().RemoveMapElement(mapControl);
        mapControl.gameObject.SetActive(false);
    }
    /// <summary>
    /// 碰撞上地图元素
    /// </summary>
    public bool BeHitMapElement(int dir, Transform beHitTran, MapControl tempControl)
    {
        //如果是在电梯模式直接去除阻挡
        if (InClimbHigh > 0)
        {
            return false;
        }
        // Every path returns false, so a hit never blocks movement. The effect depends only on the
        // hit object's name and m_curMapId, and curTime feeds the underwear cooldown.
        float curTime = Time.realtimeSinceStartup;
        //副本1
        if (m_curMapId == 30001)
        {
            if (beHitTran.name.StartsWith("wall_"))
            {
                // Disabling the collider makes this wall fire once. With its WCGril child active,
                // the Men child hides and the girl's collider is enabled after 0.2 s; otherwise a
                // getRandomNum(0, 100) draw below 30 plays an effect.
                if (beHitTran.name == "wall_1_1_1")
                {
                    beHitTran.GetComponent<BoxCollider>().enabled = false;
                    Transform tWCGril = beHitTran.Find("WCGril");
                    if (tWCGril.gameObject.activeSelf)
                    {
                        Transform tMen = beHitTran.Find("Men");
                        tMen.gameObject.SetActive(false);
                        Transform tModel = tWCGril.GetChild(0);
                        tModel.DOMove(tModel.position, 0.2f).OnComplete(() =>
                        {
                            tModel.GetComponent<BoxCollider>().enabled = true;
                        });
                        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_opendoor", false);
                    }
                    else if (StaticDataManger.getRandomNum(0, 100) < 30)
                    {
                        GameObject tempEffectObj = ElementManger.GetInstance().getEffElement("E_shit", MapElementTran, beHitTran.position);
                        // DOMove to the current position works as a timer here: the effect stays
                        // 0.7 s, then is hidden and returned to ElementManger.
                        tempEffectObj.transform.DOMove(beHitTran.position, 0.7f).SetEase(Ease.Linear).OnComplete(() => {
                            tempEffectObj.SetActive(false);
                            ElementManger.GetInstance().RemoveElement(tempEffectObj);
                        });
                        // Placing the effect right after the hit object in sibling order draws it
                        // just above that object.
                        tempEffectObj.transform.SetSiblingIndex(beHitTran.GetSiblingIndex() + 1);
                        SkeletonGraphic skeleton = tempEffectObj.transform.Find("SK").GetComponent<SkeletonGraphic>();
                        skeleton.AnimationState.ClearTracks();
                        skeleton.AnimationState.SetAnimation(0, "act_cesuo", false);

                        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_closestool", false);
                    }
                }
                else if (beHitTran.name == "wall_1_2_2")
                {
                    beHitTran.GetComponent<BoxCollider>().enabled = false;
                    if (StaticDataManger.getRandomNum(0, 100) < 30)
                    {
                        GameObject tempEffectObj = ElementManger.GetInstance().getEffElement("E_shuichi", MapElementTran, beHitTran.position);
                        tempEffectObj.transform.DOMove(beHitTran.position, 0.7f).SetEase(Ease.Linear).OnComplete(() => {
                            tempEffectObj.SetActive(false);
                            ElementManger.GetInstance().RemoveElement(tempEffectObj);
                        });
                        tempEffectObj.transform.SetSiblingIndex(beHitTran.GetSiblingIndex() + 1);
                        SkeletonGraphic skeleton = tempEffectObj.transform.Find("SK").GetComponent<SkeletonGraphic>();
                        skeleton.AnimationState.ClearTracks();
                        skeleton.AnimationState.SetAnimation(0, "act_slt", false);
                        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_water", false);
                    }
                }
                else if (beHitTran.name == "wall_2_2_6")
                {
                    beHitTran.GetComponent <BoxCollider>().enabled = false;
                    if (StaticDataManger.getRandomNum(0, 100) < 30)
                    {
                        GameObject tempEffectObj = ElementManger.GetInstance().getEffElement("E_book_desk", MapElementTran, beHitTran.position);
                        tempEffectObj.transform.DOMove(beHitTran.position, 1.2f).SetEase(Ease.Linear).OnComplete(() => {
                            tempEffectObj.SetActive(false);
                            ElementManger.GetInstance().RemoveElement(tempEffectObj);
                        });
                        tempEffectObj.transform.SetSiblingIndex(beHitTran.GetSiblingIndex() + 1);
                        SkeletonGraphic skeleton = tempEffectObj.transform.Find("SK").GetComponent<SkeletonGraphic>();
                        skeleton.AnimationState.ClearTracks();
                        skeleton.AnimationState.SetAnimation(0, "sushe_am_01", false);
                    }
                }
                else if (beHitTran.name == "wall_2_2_7")
                {
                    beHitTran.GetComponent<BoxCollider>().enabled = false;
                    if (StaticDataManger.getRandomNum(0, 100) < 30)
                    {
                        GameObject tempEffectObj = ElementManger.GetInstance().getEffElement("E_linyu", MapElementTran, beHitTran.position);
                        tempEffectObj.transform.DOMove(beHitTran.position, 1).SetEase(Ease.Linear).OnComplete(() => {
                            tempEffectObj.SetActive(false);
                            ElementManger.GetInstance().RemoveElement(tempEffectObj);
                        });
                        tempEffectObj.transform.SetSiblingIndex(beHitTran.GetSiblingIndex() + 1);
                        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_shower", false);
                    }
                }
                else if (beHitTran.name == "wall_2_2_2" || beHitTran.name == "wall_2_2_3" || beHitTran.name == "wall_2_2_4" || beHitTran.name == "wall_2_2_5")
                {
                    // These desks keep their collider after a successful draw. Only a failed draw
                    // disables it, so a desk can react again until a draw fails. Walls 2_2_2 and
                    // 2_2_3 first try a second draw below 60 for flying paper; otherwise the desk
                    // is hidden and replaced by a destroy effect.
                    if (StaticDataManger.getRandomNum(0, 100) < 30)
                    {
                        bool bPaper = false;
                        if (beHitTran.name == "wall_2_2_2" || beHitTran.name == "wall_2_2_3")
                        {
                            if (StaticDataManger.getRandomNum(0, 100) < 60)
                            {
                                GameObject paperEffectObj = ElementManger.GetInstance().getEffElement("E_paper_fly", MapElementTran, beHitTran.position);
                                paperEffectObj.transform.DOMove(beHitTran.position, 2).SetEase(Ease.Linear).OnComplete(() => {
                                    paperEffectObj.SetActive(false);
                                    ElementManger.GetInstance().RemoveElement(paperEffectObj);
                                });

                                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_tablepaper", false);

                                bPaper = true;
                            }
                        }
                        if (!bPaper)
                        {
                            beHitTran.gameObject.SetActive(false);
                            GameObject tempEffectObj = ElementManger.GetInstance().getEffElement("E_desk_destroy", MapElementTran, beHitTran.position);
                            tempEffectObj.transform.DOMove(beHitTran.position, 1).SetEase(Ease.Linear).OnComplete(() => {
                                tempEffectObj.SetActive(false);
                                ElementManger.GetInstance().RemoveElement(tempEffectObj);
                            });
                            tempEffectObj.transform.SetSiblingIndex(beHitTran.GetSiblingIndex() + 1);

                            TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_table", false);
                        }
                    }
                    else
                    {
                        // A failed draw disables the collider, so the desk takes no further rolls.
                        beHitTran.GetComponent<BoxCollider>().enabled = false;
                    }
                }

               
                return false;
            }
            else if (beHitTran.name.StartsWith("underwear"))
            {
                // Theft needs more than three seconds since the last one and a draw below 10.
                if (curTime - stealUnderwearTime > 3 && StaticDataManger.getRandomNum(0, 100) < 10)
                {
                    beHitTran.gameObject.SetActive(false);
                    stealUnderwearTime = curTime;
                    // The name is parsed as underwear_{digit}_{digit}: "underwear_2_3" gives high
                    // 2 and skin 3, and the effect id "1123".
                    int high = Int32.Parse(beHitTran.name.Substring("underwear_".Length, 1));
                    int skinId = Int32.Parse(beHitTran.name.Substring(("underwear_" + high + "_").Length, 1));
                    MainRole.PlayUnderwearEffect("11" + high.ToString() + skinId.ToString());

                    TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_steal_underwear", false);
                }
            }
            else if (beHitTran.name.StartsWith("WCGril"))
            {
                // This counts ten-floor maps rather than floors, so 200 here is the map starting
                // at floor 2000; above that the reward is given every time.
                int nowMapHigh = (int)(tempControl.transform.localPosition.y / (MapConfig.CellSpaceY * 10));
                if (nowMapHigh > 200 || StaticDataManger.getRandomNum(0, 100) < 50)
                {
                    AddHeartNum(1, beHitTran, tempControl,true);
                }
                else
                {
                    AddHeartNum(1, beHitTran, tempControl);
                }
            }
            else if (beHitTran.name == "Laoshi")
            {
                beHitTran.gameObject.SetActive(false);
                int nowMapHigh = (int)(tempControl.transform.localPosition.y / (MapConfig.CellSpaceY * 10));
                // The reward chance grows with height: draw below 30 under 200, below 60 between
                // 200 and 400, below 80 above 400. A height of exactly 200 or 400 matches no range
                // and takes the plain path.
                if (nowMapHigh < 200 && StaticDataManger.getRandomNum(0, 100) < 30 || nowMapHigh > 200 && nowMapHigh < 400 && StaticDataManger.getRandomNum(0, 100) < 60 || nowMapHigh > 400 && nowMapHigh < 100000 && StaticDataManger.getRandomNum(0, 100) < 80)
                {
                    AddHeartNum(1, beHitTran, tempControl,true);
                }
                else
                {
                    AddHeartNum(1, beHitTran, tempControl);
                }
            }
            else if (beHitTran.name == "Door")
            {
                // A Door hides itself and spawns a type 0 role walking in the direction of the
                // hit.
                beHitTran.gameObject.SetActive(false);
                AddEnemy(dir, beHitTran.position, tempControl);
            }
            else if (beHitTran.name.StartsWith("StudentGirl_"))
            {
                int nowMapHigh = (int)(tempControl.transform.localPosition.y / (MapConfig.CellSpaceY * 10));
                if (nowMapHigh < 200 && StaticDataManger.getRandomNum(0, 100) < 30 || nowMapHigh > 200 && nowMapHigh < 400 && StaticDataManger.getRandomNum(0, 100) < 60 || nowMapHigh > 400 && nowMapHigh < 100000 && StaticDataManger.getRandomNum(0, 100) < 80)
                {
                    AddHeartNum(1, beHitTran, tempControl,true);
                }
                else
                {
                    AddHeartNum(1, beHitTran, tempControl);
                }
            }
        }
        else if(m_curMapId==30002)
        {
            // On map 30002 decorations disable their collider where they have one, play their
            // break action and count toward the break-item achievement.
            if (beHitTran.name == "Decorate_3")
            {
                beHitTran.GetComponent<BoxCollider>().enabled = false;
                ElementManger.GetInstance().PlayElementAction(beHitTran.Find("Guillotine").gameObject, "action_prison_guillotine", false);
                SceneItemBreakAchAdd();
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "prison_guillotine", false);
            }
            else if (beHitTran.name == "Decorate_5")
            {
                beHitTran.GetComponent<BoxCollider>().enabled = false;
                // Scaling x by -1 * m_moveXDir makes the table fall away from the role.
                beHitTran.localScale = new Vector3(-1*MainRole.m_moveXDir, 1, 1);
                ElementManger.GetInstance().PlayElementAction(beHitTran.Find("Table").gameObject, "action_prison_table", false);
                SceneItemBreakAchAdd();
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_table", false);
            }
            else if (beHitTran.name == "Decorate_7")
            {
                beHitTran.Find("fx_shui_long_tou").gameObject.SetActive(true);
                SceneItemBreakAchAdd();
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "item_water", false);
            }
            else if (beHitTran.name == "Decorate_12")
            {
                BoxCollider tempBox1 = beHitTran.GetComponent<BoxCollider>();
                if (tempBox1)
                    tempBox1.enabled = false;
                beHitTran.Find("fx_zhang_ai_wu").gameObject.SetActive(true);
                beHitTran.Find("Stop").gameObject.SetActive(false);
                SceneItemBreakAchAdd();
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "prison_enclosure", false);
            }
            else if (beHitTran.name.StartsWith("Jail_Girl_"))
            {
                // The suffix after "Jail_Girl_" is the door type: 1 and 2 play different door
                // animations, and any other value plays none. The skin id is the name of
                // RecordSkin's first child.
                int doorType = int.Parse(beHitTran.name.Substring("Jail_Girl_".Length));
                BoxCollider tempBox = beHitTran.GetComponent<BoxCollider>();
                if (tempBox)
                    tempBox.enabled = false;
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "se_pa", false);
                int skinId = int.Parse(beHitTran.Find("RecordSkin").GetChild(0).name);
                ElementManger.GetInstance().PlayGirlAction(beHitTran.Find("Girl").gameObject, "act_rescue_" + skinId + "_01", true);
                if (doorType == 1)
                {
                    ElementManger.GetInstance().PlayElementAction(beHitTran.Find("Door").gameObject, "action_prison_open_door", false);
                }
                else if (doorType == 2)
                {
                    ElementManger.GetInstance().PlayElementAction(beHitTran.Find("Door").gameObject, "action_prison_iron_gate", false);
                }
                beHitTran.Find("LoveEffect").gameObject.SetActive(true);

                // Adds getRandomNum(1, 6) seconds to the countdown and pulses the widget to scale
                // 2 over 0.2 s, then back over 0.1 s.
                int addTime = StaticDataManger.getRandomNum(1, 6);
                m_gameCdTime += addTime;
                MainUIScript.PrisonAddTime_SN.gameObject.SetActive(false);
                MainUIScript.PrisonAddTime_SN.setAddNumString(addTime);
                MainUIScript.goPrisonCDTime.transform.DOScale(new Vector3(2, 2, 1), 0.2f).SetEase(Ease.OutQuart).OnComplete(() => {
                    MainUIScript.goPrisonCDTime.transform.DOScale(new Vector3(1, 1, 1), 0.1f).SetEase(Ease.InExpo);
                });
                MainRole.ShowPrisonCDTimeAdd(addTime);
                oneGamePaTime += 1;
                AchievementInfo achInfo1 = AchievementInfo.AddFindGirlValue(skinId);
                if (achInfo1 != null)
                {
                    UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo1.id);
                }

                AchievementInfo achInfo2 = AchievementInfo.AddPaPoseValue(skinId);
                if (achInfo2 != null)
                {
                    UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo2.id);
                }

                AchievementInfo achInfo3 = AchievementInfo.OneGamePaValue(oneGamePaTime);
                if (achInfo3 != null)
                {
                    UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo3.id);
                }
            }
            else if(beHitTran.name.StartsWith("PatrolPolice"))
            {
                // Capture: the fail flag and m_dieType 1 make the next FixedUpdate end the run,
                // skipping the revive-by-payment option later.
                MainRole.m_isFailStatue = true;
                m_dieType = 1;
            }
        }
        return false;
    }

    /// <summary>
    /// 主角抓到好吃的
    /// </summary>
    private void AddHeartNum(int coins, Transform beHitTran, MapControl tempControl, bool bReward=false)
    {
        //爬的表现
        Vector3 hitPos = beHitTran.position;
        // The in-place DOMove acts as a 0.6 s timer for the touch effect.
        GameObject tempEffectObj = ElementManger.GetInstance().getEffElement("E_papa_01", MapEffTran, hitPos);
        tempEffectObj.transform.DOMove(hitPos, 0.6f).SetEase(Ease.InBack).OnComplete(() => {
            tempEffectObj.SetActive(false);
            ElementManger.GetInstance().RemoveElement(tempEffectObj);
        });
        TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "se_pa", false);

        #region //特殊角色摸完后表现
        if (beHitTran.name == "Laoshi")
        {
            // The Laoshi body is added to the map's cycle list, so it is released together with
            // that map.
            List<GameObject> dieList = ElementManger.GetInstance().getMapCycleList(tempControl);
            GameObject laoshiBody = ElementManger.GetInstance().getElement("RolePrefab/", "Laoshi_die", MapRolesTran, hitPos, true);
            dieList.Add(laoshiBody);
        }
        else if (beHitTran.name.Contains("StudentGirl"))
        {
            //倒地的特效
            beHitTran.GetComponent<BoxCollider>().enabled = false;
            // The id comes from the name, and a random unlocked pose builds the clip name: id 3
            // with pose 2 gives act_die_3_02.
            int id = Int32.Parse(beHitTran.name.Substring("StudentGirl_".Length));
            List<int> openList = AchievementInfo.GetOpenPaPose(id);
            int r= StaticDataManger.getRandomNum(0, openList.Count);
            ElementManger.GetInstance().PlayGirlAction(beHitTran.gameObject, "act_die_" + id + "_0" + openList[r], true);
            beHitTran.name = "StudentGirl";//用这个来标记倒地不能再爬
            // A running girl in RolesList leaves it, and her body moves to the map's cycle list,
            // so EnemyRoleLogic stops moving her.
            MoveControl girlMove = beHitTran.GetComponent<MoveControl>();
            if (RolesList.Contains(girlMove))
            {
                List<GameObject> dieList = ElementManger.GetInstance().getMapCycleList(tempControl);
                dieList.Add(beHitTran.gameObject);
                RolesList.Remove(girlMove);
            }

            AchievementInfo achInfo1= AchievementInfo.AddFindGirlValue(id);
            if(achInfo1!=null)
            {
                UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo1.id);
            }

            AchievementInfo achInfo2= AchievementInfo.AddPaPoseValue(id);
            if(achInfo2!=null)
            {
                UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo2.id);
            }
        }
        else if (beHitTran.name.Contains("WCGril"))
        {
            //倒地的特效
            beHitTran.GetComponent<BoxCollider>().enabled = false;
            List<GameObject> dieList = ElementManger.GetInstance().getMapCycleList(tempControl);
            int id = Int32.Parse(beHitTran.name.Substring("WCGril_".Length));
            List<int> openList = AchievementInfo.GetOpenPaPose(id);
            int r = StaticDataManger.getRandomNum(0, openList.Count);
            ElementManger.GetInstance().PlayGirlAction(beHitTran.gameObject, "act_die_" + id + "_0" + openList[r], true);
            beHitTran.name = "WCGril";//用这个来标记倒地不能再爬

            AchievementInfo achInfo1= AchievementInfo.AddFindGirlValue(id);
            if(achInfo1!=null)
            {
                UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo1.id);
            }

            AchievementInfo achInfo2= AchievementInfo.AddPaPoseValue(id);
            if(achInfo2!=null)
            {
                UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo2.id);
            }
        }
        #endregion

        MainRolePaGrilNum++;
        float touchTime = Time.realtimeSinceStartup;

        // A touch inside MapConfig.FivePaEffectLimitTime of the window start adds to the count; a
        // later touch starts a new window at 1. With a limit of 5 touches, the fifth shows act_bq2
        // and resets the count to 0 but keeps the start time, so further touches in that window
        // count again from 1.
        if (FivePaStartTime == 0 || (FivePaStartTime > 0 && touchTime - FivePaStartTime <= MapConfig.FivePaEffectLimitTime))
        {
            if (FivePaStartTime == 0) FivePaStartTime = touchTime;
            FivePaRecodeTime++;
        }
        else
        {
            FivePaStartTime = touchTime;
            FivePaRecodeTime = 1;
        }
        if (FivePaRecodeTime >= MapConfig.FivePaEffectLimitTimes)
        {
            FivePaRecodeTime = 0;
            MainRole.ShowMainBQEffect("act_bq2");
        }

        // Reward coins are added immediately. The on-screen number updates only when the flying
        // heart arrives one second later.
        if (bReward)
        {
            MainRolePaSonNum += coins;
            MainRoleHeartNum += coins;
            //物品增加表现
            Transform HeartTran = UIManger.M_Instance.GetUI<MainUI>().Heart_Tran;
            Transform EffTran = UIManger.M_Instance.GetUI<MainUI>().Effect_Tran;
            // Subtracting the camera position turns the world hit position into a position on the
            // effect layer.
            Vector3 pos = hitPos - CameraCatch.transform.position;
            GameObject coinObj = ElementManger.GetInstance().getElement("Heart", EffTran, pos, true);
            coinObj.transform.DOMove(HeartTran.position, 1).SetEase(Ease.InBack).OnComplete(() => {
                coinObj.SetActive(false);
                ElementManger.GetInstance().RemoveElement(coinObj);
                HeartTran.DOShakeScale(0.5f, new Vector3(1.2f, 1.2f, 1), 10, 90).OnComplete(() => {
                    HeartTran.localEulerAngles = Vector3.zero;
                    HeartTran.localScale = Vector3.one;
                });
                TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "gold_reward", false);
                UIManger.M_Instance.GetUI<MainUI>().HeartNum_SN.setNumString(MainRoleHeartNum);
            });

            TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "se_wa", false);
        }
        // Every touch, rewarded or not, notifies atkFrameMgr.
        atkFrameMgr.AddOneEnemy();
    }

    private void AddEnemy(int moveDir, Vector3 pos, MapControl mapControl)
    {
        // Door roles are type 0 with a map set, a fail flag cleared, full opacity and a random
        // skin from getRandomNum(1, 23).
        MoveControl tempRole = ElementManger.GetInstance().getElement("RolePrefab/", "FollowRole", RolesTran, pos, true).GetComponent<MoveControl>();
        tempRole.SetRoleSize(new Vector2(36, MapConfig.RoleSizeY));
        RolesList.Add(tempRole);
        tempRole.m_roleType = 0;
        tempRole.m_curMapCtrl = mapControl;
        tempRole.m_isFailStatue = false;
        tempRole.m_moveXDir = moveDir;
        tempRole.roleSpin.DOFade(1, 0);
        tempRole.ChangeSpinSkin(StaticDataManger.getRandomNum(1, 23));
    }

    /// <summary>
    /// 角色回收特效
    /// </summary>
    private void removeRoleEffct(MoveControl role)
    {
        // Fades the skeleton over one second before handing the object back to ElementManger.
        role.roleSpin.DOFade(0, 1).OnComplete(() => {
            ElementManger.GetInstance().RemoveElement(role.gameObject);
        });
    }
    #region 游戏逻辑控制
    void FixedUpdate()
    {
        // While logic is stopped, a role that failed without capture drifts 10 units sideways and
        // 5 down per step, giving the fall; a captured role stays put.
        if (!InGamingLogic)
        {
            if (MainRole.m_isFailStatue && m_dieType==0)
            {
                MainRole.transform.localPosition += new Vector3(MainRole.m_moveXDir * 10, -5);
            }
            return;
        }
        //倒计时减少
        if (isInGame && m_curMapId == 30002)
        {
            // Counts down 0.02 per fixed step, which matches seconds at Unity's default 0.02 s
            // fixed timestep. At zero it clamps, stops logic and ends the run.
            m_gameCdTime -= 0.02f;
            if (m_gameCdTime < 0)
            {
                m_gameCdTime = 0;
                InGamingLogic = false;
                OpenGameEndUI();
            }
            // Shows whole seconds and hundredths: 12.345 displays as 12 and 34. At 10 seconds or
            // less the special style is used.
            MainUIScript.GameCDTime_SN.setTimeString(Mathf.FloorToInt(m_gameCdTime), (int)(m_gameCdTime * 100) % 100);
            if (m_gameCdTime > 10)
            {
                MainUIScript.GameCDTime_SN.IsSpecialNum = false;
            }
            else
            {
                MainUIScript.GameCDTime_SN.IsSpecialNum = true;
            }
        }

        // Per-step order: pick the role's map, tick the spawned roles and enemies, move the
        // camera, then run the main role or its climb.
        MainRoleMapSelect();
        EnemyRoleLogic();
        EnemyAIJumpLogic();
        CameraCatch.DoLogic(InClimbHigh > 0 ? MapConfig.CameraFollowHigh : MapConfig.CameraFollowNormal);
        // Outside a climb, atkFrameMgr.Logic runs only after the first jump and while not failed.
        // Its result, scaled by floor height, can set the fail flag.
        if (InClimbHigh <= 0)
        {
            if (!inParpareGame() && !MainRole.m_isFailStatue)
                MainRole.m_isFailStatue = atkFrameMgr.Logic(MapConfig.getMoveScale(MainRole.JumpHighTimes));
            if (!MainRole.m_isFailStatue)
                MainRole.DoLogic();
            else
            {
                // On fail, logic stops; the end UI opens only if the first jump had happened.
                InGamingLogic = false;
                if (isInGame)
                    OpenGameEndUI();
            }

        }
        else
        {
            // Climbs advance 30 units per fixed step.
            InClimbAction(false, 30);
        }
        //主角高度层数刷新处理
        if (MainRoleHighNum != MainRole.JumpHighTimes)
        {
            // Achievements are checked only when the count rises, and with the previous count,
            // before it is updated.
            if (MainRoleHighNum < MainRole.JumpHighTimes)
            {
                AchievementInfo achInfo1 = AchievementInfo.RefreshJumpLayerValue(MainRoleHighNum);
                if (achInfo1 != null)
                {
                    UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo1.id);
                }
                AchievementInfo achInfo2 = AchievementInfo.RefreshTotalJumpLayerValue();
                if (achInfo2 != null)
                {
                    UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo2.id);
                }

                AchievementInfo achInfo3 = AchievementInfo.AddUnloclRoleValue(m_roleSelectID,MainRoleHighNum);
                if (achInfo3 != null)
                {
                    UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo3.id);
                }
            }
            MainRoleHighNum = MainRole.JumpHighTimes;
            UIManger.M_Instance.GetUI<MainUI>().JumpHighNum_SN.setNumString(MainRoleHighNum);

            if (m_curMapId == 30002)
            {
                // On map 30002 reaching floor 100, 300, 500 and so on up to 1300 opens that
                // floor's safes.
                if (MainRoleHighNum == 100 || MainRoleHighNum == 300 || MainRoleHighNum == 500 || MainRoleHighNum == 700 || MainRoleHighNum == 900 || MainRoleHighNum == 1100 || MainRoleHighNum == 1300)
                {
                    StartCoroutine(ShowSafeBomeEffect(MainRoleHighNum));
                }
            }
        }
    }

    /// <summary>
    /// 增加跑到旁边的女孩
    /// </summary>
    public GameObject AddRunGril(Vector3 postion, bool isWorld, List<int> openGirls)
    {
        // Running girls are named StudentGirl_{id}, which is the prefix BeHitMapElement matches,
        // and they run the act_run clip for their id.
        MoveControl tempRole = ElementManger.GetInstance().getElement("RolePrefab/", "StudentGirl", RolesTran, postion, isWorld).GetComponent<MoveControl>();
        tempRole.SetRoleSize(new Vector2(36, MapConfig.RoleSizeY));
        BoxCollider tempBox= tempRole.GetComponent<BoxCollider>();
        tempBox.enabled = true;
        int r = StaticDataManger.getRandomNum(0, openGirls.Count);
        int randGril = openGirls[r];
        tempRole.GetComponent<MoveControl>().m_skinId = randGril;//0层动作编号与皮肤编号对应
        tempRole.name = "StudentGirl_" + randGril;
        ElementManger.GetInstance().PlayGirlAction(tempRole.gameObject, "act_run_" + randGril + "_01", true);
        RolesList.Add(tempRole);
        tempRole.m_roleType = 0;
        tempRole.m_curMapCtrl = null;
        tempRole.m_isFailStatue = false;
        tempRole.roleSpin.DOFade(1, 0);
        return tempRole.gameObject;
    }

    /// <summary>
    /// 添加巡逻警察
    /// </summary>
    /// <returns></returns>
    public GameObject AddPatrolPolice(Vector3 postion)
    {
        MoveControl tempRole = ElementManger.GetInstance().getElement("RolePrefab/", "PatrolPolice", RolesTran, postion, false).GetComponent<MoveControl>();
        tempRole.SetRoleSize(new Vector2(36, MapConfig.RoleSizeY));
        RolesList.Add(tempRole);
        tempRole.m_roleType = 4;
        tempRole.m_curMapCtrl = null;
        tempRole.m_isFailStatue = false;
        tempRole.roleSpin.DOFade(1, 0);
        return tempRole.gameObject;
    }

    public GameObject AddScareRunGril(Vector3 postion, bool isWorld, List<int> openGirls)
    {
        MoveControl tempRole = ElementManger.GetInstance().getElement("RolePrefab/", "StudentGirl", RolesTran, postion, isWorld).GetComponent<MoveControl>();
        tempRole.SetRoleSize(new Vector2(36, MapConfig.RoleSizeY));
        BoxCollider tempBox = tempRole.GetComponent<BoxCollider>();
        tempBox.enabled = true;
        int r = StaticDataManger.getRandomNum(0, openGirls.Count);
        int randGril = openGirls[r];
        tempRole.name = "StudentGirl_" + randGril;
        MoveControl tempRoleCtrl = tempRole.GetComponent<MoveControl>();
        tempRoleCtrl.m_skinId = randGril;//0层动作编号与皮肤编号对应
        tempRoleCtrl.m_scareStartTime = 0;

        ElementManger.GetInstance().PlayGirlAction(tempRole.gameObject, "act_idle_" + randGril + "_01", true);
        RolesList.Add(tempRole);
        // Type 3 roles start idle with scare state 0 and no scare start time.
        tempRole.m_roleType = 3;
        tempRole.m_scareStatue = 0;
        tempRole.m_scareStartTime = 0;
        tempRole.m_curMapCtrl = null;
        tempRole.m_isFailStatue = false;
        tempRole.roleSpin.DOFade(1, 0);
        return tempRole.gameObject;
    }

    /// <summary>
    /// 添加跟随主角的人,添加玩家坐标的跳跃路径
    /// </summary>
    public void AddFollowRole()
    {
        // No follower is added once RolesList holds more than five roles (the main role included),
        // or before the main role has recorded three jump points.
        if (RolesList.Count > 5 || MainRole.JumpPointList.Count == 0 || MainRole.JumpPointList.Count < 3)
        {
            return;
        }
        MoveControl tempRole = ElementManger.GetInstance().getElement("RolePrefab/", "FollowRole", RolesTran, Vector3.zero, true).GetComponent<MoveControl>();
        tempRole.SetRoleSize(new Vector2(36, MapConfig.RoleSizeY));
        tempRole.ChangeSkinMode(FollowRoleNormalAsset);
        RolesList.Add(tempRole);
        tempRole.m_roleType = 2;
        tempRole.m_curMapCtrl = null;
        tempRole.m_isFailStatue = false;
        // The follower copies the whole jump history, so it starts at the path's beginning and
        // replays it; the jump handler appends each new jump afterwards.
        tempRole.JumpPointList.AddRange(MainRole.JumpPointList);
        tempRole.JumpMoveDirList.AddRange(MainRole.JumpMoveDirList);
        tempRole.JumpComTimeList.AddRange(MainRole.JumpComTimeList);
        tempRole.JumpHighPosList.AddRange(MainRole.JumpHighPosList);
        tempRole.StartJump();
        tempRole.roleSpin.DOFade(1, 0);

        tempRole.ChangeSpinSkin(1);
    }

    /// <summary>
    /// 敌方角色跳跃控制
    /// </summary>
    private void EnemyAIJumpLogic()
    {
        // i advances only when the enemy stays, so removing an entry does not skip the next one.
        for (int i = 0; i < EnemyList.Count;)
        {
            EnemyControl enemy = EnemyList[i];
            // Overlapping the main role counts as a touch without reward.
            if (StaticDataManger.isRectOverlap(enemy.roleRect, MainRole.roleRect))
            {
                EnemyList.RemoveAt(i);
                RemoveJumpEnemyEffect(enemy);
                AddHeartNum(1, enemy.transform, enemy.InMapControl);
                continue;
            }
            // Enemies whose DoLogic returns true are removed with the fade-out.
            if (enemy.DoLogic())
            {
                EnemyList.RemoveAt(i);
                RemoveJumpEnemyEffect(enemy);
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// 敌方角色移除
    /// </summary>
    private void RemoveJumpEnemyEffect(EnemyControl enemy)
    {
        enemy.StopAction();
        enemy.roleSpin.DOFade(0, 1).OnComplete(() => {
            ElementManger.GetInstance().RemoveElement(enemy.gameObject);
        });
    }

    /// <summary>
    /// 敌方角色逻辑
    /// </summary>
    private void EnemyRoleLogic()
    {
        // i advances only when the role stays, matching the removal pattern in EnemyAIJumpLogic.
        for (int i = 0; i < RolesList.Count;)
        {
            MoveControl tempRole = RolesList[i];
            if (tempRole.m_roleType != 1)
            {
                if (!tempRole.m_isFailStatue)
                {
                    if (tempRole.m_roleType == 2)
                    {
                        // A follower reaching the main role causes capture, and break skips the
                        // remaining roles for this step.
                        if (StaticDataManger.isRectOverlap(tempRole.roleRect, MainRole.roleRect))
                        {
                            RolesList.RemoveAt(i);
                            removeRoleEffct(tempRole);
                            MainRole.m_isFailStatue = true;
                            m_dieType = 1;
                            break;
                        }
                        else
                        {
                            // A vertical gap under 1.5 cells switches the follower to the special
                            // skeleton, and it keeps it afterwards.
                            if (MainRole.transform.localPosition.y - tempRole.transform.localPosition.y < MapConfig.CellSpaceY * 1.5f)
                            {
                                tempRole.ChangeSkinMode(FollowRoleSpecialAsset);
                            }
                            tempRole.DoLogic();
                            i++;
                        }
                    }
                    else
                    {
                        tempRole.DoLogic();
                        i++;
                    }
                }
                else
                {
                    RolesList.RemoveAt(i);
                    removeRoleEffct(tempRole);
                }
            }
            else
            {
                i++;
            }
        }
    }
    /// <summary>
    /// 主角地图位置查询
    /// </summary>
    private void MainRoleMapSelect()
    {
        // Committed maps are checked first. The branch maps use forceChoice, so ChangeRoleMap runs
        // each step the role is inside one and can commit the branch once the role reaches a
        // follow-up.
        RoleMapSelectControl(CurrentMapList, false);
        RoleMapSelectControl(ChoiseMapList, true);
    }

    private void RoleMapSelectControl(List<MapControl> checkMapAry, bool forceChoice)
    {
        for (int i = 0; i < checkMapAry.Count; i++)
        {
            MapControl mapControl = checkMapAry[i];
            if (isMapContainRole(mapControl.CherkRect, MainRole.roleRect))
            {
                if (MainRole.m_curMapCtrl != mapControl || forceChoice)
                {
                    ChangeRoleMap(mapControl);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 进入下一个平台
    /// </summary>
    private void ChangeRoleMap(MapControl mapControl)
    {
        // The map being left moves from the committed path to RemoveMapList; a branch map the role
        // stood on is not in CurrentMapList and skips this.
        if (CurrentMapList.Contains(MainRole.m_curMapCtrl))
        {
            RemoveMapList.Add(MainRole.m_curMapCtrl);
            CurrentMapList.Remove(MainRole.m_curMapCtrl);
        }
        MainRole.m_curMapCtrl = mapControl;
        if (ChoiseMapList.Count > 0)
        {
            // ChoiseMapList is laid out branch by branch: each branch's first map, then its
            // needRoadNum follow-up maps. Stepping by Count/2 walks branch starts when there are
            // two branches. For example, Count 4 gives branchLen 2, so the branch starts are 0 and 2,
            // and the map checked is the follow-up at j+1.
            int branchLen = ChoiseMapList.Count / 2;
            int branchStart = -1;
            for (int j = 0; j < ChoiseMapList.Count; j += branchLen)
            {
                if (ChoiseMapList[j + 1] == mapControl)
                {
                    branchStart = j;
                    break;
                }
            }
            // Commit: the chosen branch's follow-ups join CurrentMapList, its head goes to
            // RemoveMapList, and every other branch map is pooled. With Count 4 and the role in
            // index 3: 3 is committed, 2 is removed, 0 and 1 are pooled.
            if (branchStart != -1)
            {
                for (int j = 1; j < branchLen; j++)
                {
                    CurrentMapList.Add(ChoiseMapList[branchStart + j]);
                }
                for (int j = 0; j < ChoiseMapList.Count; j++)
                {
                    if (j <= branchStart || j > branchStart + branchLen - 1)
                    {
                        if (j == branchStart)
                        {
                            RemoveMapList.Add(ChoiseMapList[j]);
                        }
                        else
                        {
                            AddCycleObject(ChoiseMapList[j]);
                        }
                    }
                }
                ChoiseMapList.Clear();
            }
        }
        AutoCycleMapObj();
    }

    /// <summary>
    /// 自动回收平台
    /// </summary>
    private void AutoCycleMapObj()
    {
        // Keeps one left-behind map visible; when a second arrives, the oldest is pooled.
        if (RemoveMapList.Count >= 2)
        {
            AddCycleObject(RemoveMapList[0]);
            RemoveMapList.RemoveAt(0);

            //快速跳跃一层的时候要求把最近的层进行添加
            if (CurrentMapList.Count == 1)
            {
                // When only one committed map is left, another batch is loaded so the role does
                // not run out of floor.
                StartCoroutine(LoadMapOne());
            }
        }
    }

    /// <summary>
    /// 过滤地图区域是否包含角色区域
    /// </summary>
    private bool isMapContainRole(Rect mapRect, RectTransform rectTran)
    {
        // True only when the role's rect lies wholly inside the map rect, treating localPosition
        // as the rect centre; a partial overlap returns false.
        if (mapRect.xMin <= rectTran.localPosition.x - rectTran.rect.width * 0.5f)
        {
            if (mapRect.xMax >= rectTran.localPosition.x + rectTran.rect.width * 0.5f)
            {
                if (mapRect.yMin <= rectTran.localPosition.y - rectTran.rect.height * 0.5f)
                {
                    if (mapRect.yMax >= rectTran.localPosition.y + rectTran.rect.height * 0.5f)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private void RefreshMapBg()
    {
        // The id comes from PlayDataManger, not m_curMapId, so it follows the saved selection.
        string curMapID = PlayDataManger.GetInst().GetCurMapId().ToString();
        for (int i = 0; i < m_goMapBg.Length; i++)
        {
            if (m_goMapBg[i].name.Equals(curMapID))
            {
                m_goMapBg[i].SetActive(true);
            }
            else
            {
                m_goMapBg[i].SetActive(false);
            }
        }

        for (int i = 0; i < m_goMapBottom.Length; i++)
        {
            if (m_goMapBottom[i].name.Equals(curMapID))
            {
                m_goMapBottom[i].SetActive(true);
            }
            else
            {
                m_goMapBottom[i].SetActive(false);
            }
        }
    }
    #endregion

    public IEnumerator ShowSafeBomeEffect(int layerNum)
    {
        // Safes are grouped by floor in ElementManger. Floors with no entry do nothing.
        Dictionary<int, List<GameObject>> boxList = ElementManger.GetInstance().GetSafeBoxList();
        if (boxList.ContainsKey(layerNum))
        {
            List<GameObject> boxs = boxList[layerNum];
            int count = 0;
            // Coin count by floor: getRandomNum(1,6) at 100, (5,16) at 300, (15,31) at 500, and
            // (20,31) at every higher floor.
            if (layerNum == 100)
            {
                count = StaticDataManger.getRandomNum(1, 6);
            }
            else if (layerNum == 300)
            {
                count = StaticDataManger.getRandomNum(5, 16);
            }
            else if (layerNum == 500)
            {
                count = StaticDataManger.getRandomNum(15, 31);
            }
            else
            {
                count = StaticDataManger.getRandomNum(20, 31);
            }

            //去除不应该开的空间保险柜
            for(int i=0;i<boxs.Count;i++)
            {
                // Only the first Safe_Explosive is handled: its bomb is swapped for the blast
                // effect and it is removed from the shared list, so it gives no coins.
                if(boxs[i].name.Equals("Safe_Explosive"))
                {
                    boxs[i].transform.Find("TimeBomb").gameObject.SetActive(false);
                    boxs[i].transform.Find("BombEffect").gameObject.SetActive(true);
                    boxs.Remove(boxs[i]);
                    break;
                }
            }

            // After 0.5 s each SafeBox opens, one per fixed update, using the small-safe clip for
            // SafeBox_1 and the big one otherwise.
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < boxs.Count; i++)
            {
                if (boxs[i].name.StartsWith("SafeBox"))
                {
                    GameObject tSafe = boxs[i].transform.Find("SafeBox/Safe").gameObject;
                    if (boxs[i].name == "SafeBox_1")
                    {
                        ElementManger.GetInstance().PlayElementAction(tSafe, "action_prison_small_safe_02", true);
                    }
                    else
                    {
                        ElementManger.GetInstance().PlayElementAction(tSafe, "action_prison_big_safe_02", true);
                    }
                    //第一层不做数字变化的特效,由canvas控制的特效
                    boxs[i].transform.Find("BombEffect").gameObject.SetActive(true);
                    boxs[i].transform.Find("SafeBox/SafeEffect").gameObject.SetActive(false);
                }
                yield return new WaitForFixedUpdate();
            }

            TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "prison_bomb", false);

            // Coins are spaced 0.05 s apart, or 0.03 s when there are more than 15.
            float coinInterval = 0.05f;
            if (count > 15)
                coinInterval = 0.03f;
            for (int i = 0; i < count; i++)
            {
                var HeartTran = UIManger.M_Instance.GetUI<MainUI>().Heart_Tran;
                // Coins cycle over the safes with i % Count: 7 coins over 3 safes start from safes
                // 0,1,2,0,1,2,0.
                GameObject tempEffectObj = ElementManger.GetInstance().getElement("Heart", UIManger.M_Instance.GetUI<MainUI>().Effect_Tran, boxs[i % boxs.Count].transform.position - CameraCatch.transform.position, true);
                tempEffectObj.transform.DOMove(HeartTran.position, 1).SetEase(Ease.InBack).OnComplete(() => {
                    tempEffectObj.SetActive(false);
                    ElementManger.GetInstance().RemoveElement(tempEffectObj);
                    TEMusicManger.addMusicEffect(TEAudioType.ScreenClick, "gold_reward", false);
                    // The flag lets only one shake tween run at a time, and the tween's completion
                    // re-arms it.
                    if (m_HeartTwComplete)
                    {
                        m_HeartTwComplete = false;
                        HeartTran.DOShakeScale(0.5f, new Vector3(1.2f, 1.2f, 1), 10, 90).OnComplete(() => {
                            HeartTran.localEulerAngles = Vector3.zero;
                            HeartTran.localScale = Vector3.one;
                            m_HeartTwComplete = true;
                        });
                    }
                    // Unlike AddHeartNum, each coin is counted when it arrives, not when it
                    // spawns.
                    MainRolePaSonNum++;
                    MainRoleHeartNum++;

                    AchievementInfo achInfo = AchievementInfo.AddStealGoldValue(1);
                    if (achInfo != null)
                    {
                        UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo.id);
                    }
					UIManger.M_Instance.GetUI<MainUI>().HeartNum_SN.setNumString(MainRoleHeartNum);
                });
                yield return new WaitForSeconds(coinInterval);
            }
        }
        // Ends the coroutine; the yielded value is not used by StartCoroutine.
        yield return false;
    }


    void SceneItemBreakAchAdd()
    {
        // Opens MainUI to show the effect only when AddBreakItemValue reports a completed
        // achievement.
        AchievementInfo achInfo = AchievementInfo.AddBreakItemValue();
        if (achInfo != null)
        {            
            UIManger.M_Instance.OpenUI<MainUI>().ShowAchCompleteEffect(achInfo.id);
        }
    }

    /// <summary>
    /// 移除场景中其余角色
    /// </summary>
    void RemoveMoveRoles()
    {
        // Removes every role except the main role at once, without the fade, and keeps the main
        // role's place in RolesList.
        for (int i = 0; i < RolesList.Count;)
        {
            MoveControl tempRole = RolesList[i];
            if (tempRole.m_roleType != 1)
            {
                RolesList.RemoveAt(i);
                ElementManger.GetInstance().RemoveElement(tempRole.gameObject);
            }
            else
            {
                i++;
            }
        }
    }
}
