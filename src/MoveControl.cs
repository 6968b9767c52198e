/*
 * Drives a 2D role each fixed step with physics line casts and a hand-stepped jump arc. DoLogic
 * runs JumpUpdate, which moves the role along the current arc, and then checkRaycast, which probes
 * walls, ground and ledges, moves the role sideways and writes the final position. A jump starts
 * in StartJump and JumpControl and ends through stopJumpAction. Role type 1 records its last five
 * jumps in four parallel lists, and role type 2 replays them through FollowJump when it reaches
 * the same spot. SetRoleSize must run first, because it sets the step size, the probe sizes and
 * the lists.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class MoveControl : MonoBehaviour {
    private RaycastHit m_castHitInfo;
    /// <summary>
    /// Base distance unit for one step, copied from Time.fixedDeltaTime in SetRoleSize; every walk,
    /// fall and probe length is scaled by it.
    /// </summary>
    private float moveDetal;
    /// <summary>
    /// Role size in world units: the UI sizeDelta times 0.01, so a 100-pixel-wide role is 1 unit
    /// wide.
    /// </summary>
    private float m_roleWidth;
    private float m_roleHeight;
    private bool m_inJumpStatue;
    /// <summary>
    /// True during the first half of a jump arc, until m_moveX passes m_targetPos.x; while it is
    /// true the ground probes are skipped so the role does not land on the ground it takes off
    /// from.
    /// </summary>
    private bool m_inDropStatue;
    /// <summary>
    /// Half-width sideways offset, so that two ground probes run at the role's left and right
    /// edges.
    /// </summary>
    private Vector3 m_dirMoveDetal;
    /// <summary>
    /// Cleared at the start of each checkRaycast and set when a downward probe finds layer 8;
    /// StartJump reads it to decide whether a jump may start.
    /// </summary>
    private bool bBlockBottom;

    [HideInInspector]
    public MapControl m_curMapCtrl;
    [HideInInspector]
    public int CombatJumpTimes;
    private float CombatStartTimes;
    private int _JumpHighTimes;
    [HideInInspector]
    public float JumpHighPosition;
    [HideInInspector]
    public bool m_isFailStatue;

    [HideInInspector]
    public static Transform m_tMainRole;
    [HideInInspector]
    public int m_roleType;
    [HideInInspector]
    public int m_scareStatue;//0正常 1害怕 2逃跑
    [HideInInspector]
    public int m_skinId;
    [HideInInspector]
    public float m_scareStartTime;
    private float m_scareStartRunTime;//开始逃跑的时间
    public RectTransform roleRect;
    public SkeletonGraphic roleSpin;

    /// <summary>
    /// Four parallel queues in which one index is one recorded jump (start point, direction, combo
    /// count, arc target); every add and remove must touch all four together.
    /// </summary>
    [HideInInspector]
    public List<Vector3> JumpPointList;
    [HideInInspector]
    public List<int> JumpMoveDirList;
    [HideInInspector]
    public List<int> JumpComTimeList;
    [HideInInspector]
    public List<Vector3> JumpHighPosList;

    private Transform tUnderwearEffect;
    private Image imgUnderwearIcon;

    public GameObject footSmoke;

    public Transform tPrisonAddTime;
    public UISpriteNum prisonAddTime_SN;
    private SkeletonGraphic MainBQEff;

    /// <summary>
    /// Stored only in the form returned by StaticDataManger.EnValue and read back through DesValue,
    /// so code must use this property rather than the backing field.
    /// </summary>
    [HideInInspector]
    public int JumpHighTimes
    {
        get
        {
            return StaticDataManger.DesValue(_JumpHighTimes);
        }
        set
        {
            _JumpHighTimes = StaticDataManger.EnValue(value);
        }
    }

    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// Turns the UI size into probe sizes, resets both jump flags and empties or creates the jump
    /// queues, so it is also the way to reset a reused role.
    /// </summary>
    public void SetRoleSize(Vector2 sizeDetal)
    {
        if (roleRect == null)
            roleRect = transform.GetComponent<RectTransform>();
        roleRect.sizeDelta = sizeDetal;
        moveDetal = Time.fixedDeltaTime;
        m_roleWidth = sizeDetal.x * 0.01f;
        m_roleHeight = sizeDetal.y * 0.01f;
        m_dirMoveDetal = new Vector3(m_roleWidth * 0.5f, 0, 0);
        m_inJumpStatue = false;
        m_inDropStatue = false;
        if (JumpPointList != null)
        {
            JumpPointList.Clear();
            JumpMoveDirList.Clear();
            JumpComTimeList.Clear();
            JumpHighPosList.Clear();
        }
        else
        {
            JumpPointList = new List<Vector3>();
            JumpMoveDirList = new List<int>();
            JumpComTimeList = new List<int>();
            JumpHighPosList = new List<Vector3>();
        }
    }

    /// <summary>
    /// JumpUpdate must run before checkRaycast: checkRaycast reads the position the arc just wrote
    /// and then corrects it against walls and ground.
    /// </summary>
    public void DoLogic()
    {
        if (m_roleType == 3 && checkScareGirlStatus())//害怕的女孩
            return;

        JumpUpdate();
        checkRaycast();
        // A follower replays the oldest recorded jump only when it is within 10 units of that
        // jump's start point and is moving in the recorded direction.
        if (m_roleType == 2 && JumpPointList.Count > 0 && Vector3.Distance(transform.localPosition, JumpPointList[0]) < 10.0f && m_moveXDir == JumpMoveDirList[0])
        {
            FollowJump();
        }
    }

    public void ShowPrisonCDTimeAdd(int addTime)
    {
        tPrisonAddTime.gameObject.SetActive(true);
        prisonAddTime_SN.setAddNumString(addTime);
        for (int i = 0; i < prisonAddTime_SN.transform.childCount; i++)
        {
            Image img = prisonAddTime_SN.transform.GetChild(i).GetComponent<Image>();
            img.color = new Color(1, 1, 1, 1);
        }
        tPrisonAddTime.localPosition = new Vector3(-10, 0, 0);
        // Rises to y 65 in 0.3 s, and only then fades each digit out over 2 s.
        tPrisonAddTime.DOLocalMoveY(65, 0.3f).OnComplete(() => {
            for (int i = 0; i < prisonAddTime_SN.transform.childCount; i++)
            {
                Image img = prisonAddTime_SN.transform.GetChild(i).GetComponent<Image>();
                img.DOFade(0, 2.0f).SetEase(Ease.OutQuad);
            }
        });
    }

    public void ChangeSpinAnimate(string actName, bool isloop)
    {
        roleSpin.AnimationState.ClearTracks();
        roleSpin.AnimationState.SetAnimation(0, actName, isloop);
    }

    /// <summary>
    /// Role type 1 keeps each skin as a child named by its id, so the visible child is swapped and
    /// roleSpin is repointed to it; other roles change skin name and rebuild in place.
    /// </summary>
    public void ChangeSpinSkin(int skinID)
    {
        if (m_roleType == 1)
        {
            var tSkin = transform.Find(skinID.ToString());
            roleSpin.gameObject.SetActive(false);
            roleSpin = tSkin.GetComponent<SkeletonGraphic>();
            tSkin.gameObject.SetActive(true);
        }
        else {
            roleSpin.initialSkinName = skinID.ToString();
            roleSpin.Initialize(true);
        }
    }

    public void ChangeSkinMode(SkeletonDataAsset skeletonDataAsset)
    {
        // Rebuilt only on a change, since the follower calls this every step while close.
        if (roleSpin.skeletonDataAsset != skeletonDataAsset)
        {
            roleSpin.skeletonDataAsset = skeletonDataAsset;
            roleSpin.Initialize(true);
        }
    }

    public void ShowMainBQEffect(string actName)
    {
        if (m_roleType == 1)
        {
            if (MainBQEff == null) MainBQEff = transform.Find("bq").GetComponent<SkeletonGraphic>();
            MainBQEff.gameObject.SetActive(true);
            MainBQEff.AnimationState.ClearTracks();
            MainBQEff.AnimationState.SetAnimation(0, actName, false);
            // The scale tween works as a 0.7 s timer that hides the effect after it plays once.
            MainBQEff.transform.DOScale(1, 0.7f).OnComplete(()=> {
                MainBQEff.gameObject.SetActive(false);
            });
        }
    }

    public void PlayUnderwearEffect(string underwearname)
    {
        // The effect and its icon are looked up once and cached.
        if (tUnderwearEffect == null)
        {
            tUnderwearEffect = transform.Find("Underwear_effect");
            imgUnderwearIcon = tUnderwearEffect.Find("Icon").GetComponent<Image>();
        }
        tUnderwearEffect.gameObject.SetActive(true);
        imgUnderwearIcon.sprite = (Sprite)ResLoadManger.M_Instance.LoadRes("Icon/Achievement/icon_" + underwearname, typeof(Sprite));
    }

    /// <summary>
    /// Needs the lists created by SetRoleSize.
    /// </summary>
    public void SetNormalStatue()
    {
        m_inJumpStatue = false;
        m_inDropStatue = false;

        JumpPointList.Clear();
        JumpMoveDirList.Clear();
        JumpComTimeList.Clear();
        JumpHighPosList.Clear();
    }
    [HideInInspector]
    public int m_moveXDir = 1;
    /// <summary>
    /// Probes use checkScale 0.55, so they reach slightly past the role's half-size of 0.5.
    /// </summary>
    private void checkRaycast()
    {
        var targetPos = transform.position;
        //向前方射线检测是否有障碍
        float checkScale = 0.55f;
        float moveScale = MapConfig.getMoveScale(JumpHighTimes);

        bBlockBottom = false;

        var frontProbeEnd = new Vector3(targetPos.x + m_moveXDir * (m_roleWidth * checkScale + moveDetal), targetPos.y, targetPos.z);
        // Front probe against layers 9 and 11.
        if (Physics.Linecast(targetPos, frontProbeEnd, out m_castHitInfo, (1 << 9) | (1 << 11)))
        {
            if (m_castHitInfo.transform.gameObject.layer == 9)
            {
                m_moveXDir *= -1;
                // A layer-9 hit reverses direction and snaps x so that the role's edge touches the
                // hit point; flipJump then mirrors or ends any jump in progress.
                targetPos.x = m_castHitInfo.point.x + m_moveXDir * m_roleWidth * 0.5f;
                flipJump();

                if (m_roleType == 3 && m_scareStatue == 2 && !m_inJumpStatue && !m_inDropStatue)
                {
                    StartJump();
                }
            }
            // When the map reports an item hit, the method returns before the new position, sprite
            // flip and combo reset are applied.
            if (m_roleType == 1 && m_curMapCtrl != null && m_curMapCtrl.ItemsBeCollider(m_moveXDir, m_castHitInfo))
            {
                return;
            }
        }

        //向下方射线检测是否有平视障碍
        if (!m_inDropStatue)
        {
            // Two ground probes, one at each edge; either hit lands the role and sets y so that
            // its feet rest on the hit point.
            var downProbeEnd = new Vector3(targetPos.x, targetPos.y - (m_roleHeight * checkScale + 0.00001f), targetPos.z);
            bool onGround = bBlockBottom = Physics.Linecast(targetPos - m_dirMoveDetal, downProbeEnd - m_dirMoveDetal, out m_castHitInfo, (1 << 8));
            if (onGround)
            {
                targetPos.y = m_castHitInfo.point.y + m_roleHeight * 0.5f;
                stopJumpAction();
                if (footSmoke != null) footSmoke.SetActive(true);
            }
            else
            {
                onGround = bBlockBottom = Physics.Linecast(targetPos + m_dirMoveDetal, downProbeEnd + m_dirMoveDetal, out m_castHitInfo, (1 << 8));
                if (onGround)
                {
                    targetPos.y = m_castHitInfo.point.y + m_roleHeight * 0.5f;
                    stopJumpAction();
                    if (footSmoke != null) footSmoke.SetActive(true);
                }
                else if (!m_inJumpStatue)
                {
                    // Falls when neither edge finds ground and no jump is running; with a 0.02
                    // step and moveScale 0 the drop is 0.1 per step.
                    targetPos.y -= (moveDetal * 5 * (1 + moveScale));
                }
            }
        }
        
        //向脚后跟方向射线检测是否有障碍，如果没有就是要掉落，就转向
        bool isArriveEdge = false;
        var heelProbeStart = new Vector3(targetPos.x - m_moveXDir * m_roleWidth * checkScale, targetPos.y, targetPos.z);
        var heelProbeEnd = new Vector3(targetPos.x - m_moveXDir * m_roleWidth * checkScale, targetPos.y - MapConfig.CellSpaceY * 4, targetPos.z);
        // Five casts reaching four cells down, starting behind the heel and stepping 0.4 forward
        // each time; the first hit counts as ground.
        for (int i = 0; i < 5; i++)
        {
            var offset = new Vector3(i * m_moveXDir * 0.4f, 0, 0);
            if (Physics.Linecast(heelProbeStart+ offset, heelProbeEnd + offset, out m_castHitInfo, (1 << 8)))
            {
                isArriveEdge = true;
                break;
            }
        }
        if (isArriveEdge)
        {
            if (m_roleType == 1 && m_curMapCtrl != null && m_castHitInfo.transform.parent == m_curMapCtrl.transform)
            {
                //记录本次过关的最大高度
                var finishRoleY = m_castHitInfo.transform.localPosition.y + m_curMapCtrl.transform.localPosition.y + roleRect.sizeDelta.y * 0.5f;
                if (finishRoleY > JumpHighPosition)
                {
                    JumpHighPosition = finishRoleY;
                    JumpHighTimes = (int)(finishRoleY / MapConfig.CellSpaceY);
                }
            }
        }
        else if (!m_inJumpStatue)
        {
            //进入到下落状态
            m_isFailStatue = true;
            // With no ground anywhere below and no jump running, the role enters the fall state.
            m_inDropStatue = false;
        }

        //是否需要转向
        if (m_roleType == 0 || m_roleType == 4)
        {
            // Types 0 and 4 check for ground just ahead, at 0.45 of the width, and turn back at a
            // ledge.
            var aheadProbeStart = targetPos + new Vector3(m_roleWidth * m_moveXDir * (checkScale - 0.1f), 0, 0);
            var aheadProbeEnd = targetPos + new Vector3(m_roleWidth * m_moveXDir * (checkScale - 0.1f), 0 - (m_roleHeight * checkScale + 0.5f), 0);
            if (!Physics.Linecast(aheadProbeStart, aheadProbeEnd, out m_castHitInfo, (1 << 8)))
            {
                m_moveXDir *= -1;
            }
        }
        else if (m_roleType == 3 && !m_inJumpStatue)
        {
            //向下射线，没有碰到物体，就跳
            var belowPos = targetPos + new Vector3(0, 0 - (m_roleHeight * checkScale + 0.5f), 0);
            // With no ground directly below, a scared girl jumps toward whichever side, one unit
            // away, has ground between 1.5 above and its own height, trying forward first; if
            // neither side has ground she keeps the reversed direction.
            if (!Physics.Linecast(targetPos, belowPos, out m_castHitInfo, (1 << 8)))
            {
                var upStart = targetPos + new Vector3(m_moveXDir, 1.5f, 0);
                var upEnd = targetPos + new Vector3(m_moveXDir, 0, 0);
                if (Physics.Linecast(upStart, upEnd, out m_castHitInfo, (1 << 8)))
                {
                    StartJump();
                }
                else
                {
                    m_moveXDir *= -1;
                    var upStart2 = targetPos + new Vector3(m_moveXDir, 1.5f, 0);
                    var upEnd2 = targetPos + new Vector3(m_moveXDir, 0, 0);
                    if (Physics.Linecast(upStart2, upEnd2, out m_castHitInfo, (1 << 8)))
                    {
                        StartJump();
                    }
                }
            }
        }

        // While jumping, x comes from the arc instead; role type 1 walks at 3.6, type 4 at a flat
        // 2 and other types at 3 steps' worth of moveDetal, scaled by moveScale except for type 4.
        if (!m_inJumpStatue)
        {
            if (m_roleType == 4)
            {
                targetPos.x += m_moveXDir * moveDetal * 2;
            }
            else if(m_roleType == 1)
            {
                targetPos.x += m_moveXDir * moveDetal * 3.6f * (1 + moveScale);
            }
            else
            {
                targetPos.x += m_moveXDir * moveDetal * 3 * (1 + moveScale);
            }
        }

        transform.position = targetPos;
        // A negative x scale mirrors the skeleton to face left.
        roleSpin.transform.localScale = new Vector3(m_moveXDir, 1, 1);

        //更新连跳次数
        if (Time.realtimeSinceStartup - CombatStartTimes > 0.2f)
            CombatJumpTimes = 0;
    }

    /// <summary>
    /// Teleports to the oldest recorded start point and reuses its target, which already carries
    /// any combo raise. With a combo count above 1 the cap is 7 + 0.5 per extra jump, so 4 gives
    /// 8.5, up to 12. The used entry is then dequeued from all four lists.
    /// </summary>
    private void FollowJump()
    {
        transform.localPosition = JumpPointList[0];
        m_moveXDir = JumpMoveDirList[0];
        CombatJumpTimes = JumpComTimeList[0];

        m_inJumpStatue = true;
        m_inDropStatue = true;
        m_finishCalled = () => stopJumpAction();
        m_targetPos = JumpHighPosList[0];
        m_currentPos = transform.localPosition;

        if (CombatJumpTimes > 1)
        {
            m_moveM = 7 + (CombatJumpTimes - 1) * 0.5f; //每连跳1次，加0.5
            if (m_moveM > 12.0f) m_moveM = 12.0f;
            m_moveS = 4.0f;
        }
        else
        {
            m_moveS = 4.0f;
            m_moveM = 8.0f;
        }
        m_moveX = 0;

        JumpPointList.RemoveAt(0);
        JumpMoveDirList.RemoveAt(0);
        JumpComTimeList.RemoveAt(0);
        JumpHighPosList.RemoveAt(0);

        if (footSmoke != null)
            footSmoke.SetActive(false);
    }

    /// <summary>
    /// A follower never starts its own jump and always returns false. Other roles jump if the last
    /// ground probe hit, or if short casts up and down both hit ground. The arc target is 85 units
    /// along the facing and 110 up, relative to the start point.
    /// </summary>
    public bool StartJump()
    {
        if (m_roleType == 2)
        {
            FollowJump();
            return false;
        }

        bool topStatus= false;
        var abovePos = new Vector3(transform.position.x, transform.position.y + MapConfig.CellSpaceY * 0.01f, transform.position.z);
        topStatus = Physics.Linecast(transform.position, abovePos, out m_castHitInfo, (1 << 8));

        bool bottomStatus = false;
        var belowPos = new Vector3(transform.position.x, transform.position.y - MapConfig.CellSpaceY * 0.01f, transform.position.z);
        bottomStatus = Physics.Linecast(transform.position, belowPos, out m_castHitInfo, (1 << 8));

        if (bBlockBottom || (!bBlockBottom && topStatus && bottomStatus))
        {
            JumpTimesShow();
            //播放跳跃动作
            if (m_roleType == 3)
            {
                ChangeSpinAnimate("act_jump_" + m_skinId + "_01", false);
            }
            else
            {
                ChangeSpinAnimate("act_jump", false);
            }
            JumpControl(new Vector3(85 * m_moveXDir, 110, 0), () => stopJumpAction());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs both when the arc finishes and when a ground probe lands the role. Only the first call
    /// while jumping restores the run animation.
    /// </summary>
    private void stopJumpAction()
    {
        if (m_inJumpStatue)
        {
            m_inJumpStatue = false; //只是第一次落地才执行
            if (m_roleType == 3)
            {
                ChangeSpinAnimate("act_run_" + m_skinId + "_01", true);
            }
            else
            {
                ChangeSpinAnimate("act_run", true);
            }
            if (m_roleType == 1)
            {
                // Cancelling first keeps repeated landings from stacking walk-sound restarts.
                CancelInvoke("openWalkMusic");
                Invoke("openWalkMusic", 0.25f);
            }
        }
    }
    private void openWalkMusic()
    {
        if (!m_isFailStatue)
            GameManger.M_Instance.openWalkAudio();
    }

    /// <summary>
    /// Counts quick successive jumps: from 0 it goes to 1, and a jump within 0.2 s of the last adds
    /// one. checkRaycast zeroes the count once 0.2 s pass, so jumps at 1.00 s and 1.15 s give 1 and
    /// then 2, while a later jump starts again at 1.
    /// </summary>
    private void JumpTimesShow()
    {
        if (CombatJumpTimes == 0)
        {
            CombatJumpTimes = CombatJumpTimes + 1;
        }
        else if (Time.realtimeSinceStartup - CombatStartTimes <= 0.2f)
        {
            CombatJumpTimes = CombatJumpTimes + 1;
        }
        else
        {
            CombatJumpTimes = 0;
        }
        CombatStartTimes = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Arc state: m_moveX is the horizontal offset from m_currentPos, m_moveS the current
    /// horizontal speed per step, m_moveM its cap and m_moveSpeed the speed added per step in the
    /// first half.
    /// </summary>
    private float m_moveX;
    private float m_moveM = 7F;
    private float m_moveS;
    private float m_moveSpeed = 1f;
    private Vector3 m_targetPos;
    private Action m_finishCalled;
    private Vector3 m_currentPos;

    /// <summary>
    /// Starts an arc from the current local position. For a combo the cap grows by 0.5, up to 12,
    /// and the target is raised using the curve height at the current m_moveX, which is reset only
    /// afterwards.
    /// </summary>
    private void JumpControl(Vector3 endPos, Action called)
    {
        m_inJumpStatue = true;
        m_inDropStatue = true;
        m_finishCalled = called;
        m_targetPos = endPos;
        m_currentPos = transform.localPosition;

        if (CombatJumpTimes > 1)
        {
            m_moveM += 0.5f; //每连跳1次，加0.5
            if (m_moveM > 12.0f) m_moveM = 12.0f;
            m_moveS = 4.0f;

            float arcY = StaticDataManger.getBeiserPosY(m_targetPos, m_moveX);
            float raisedY = m_targetPos.y * 2 - arcY;
            // The target is scaled along its own direction to height 2y minus the curve value;
            // with target (85,110) and a curve value of 50 it becomes about (131.4,170).
            m_targetPos = new Vector3(m_targetPos.x * raisedY / m_targetPos.y, raisedY, m_targetPos.z);
        }
        else
        {
            m_moveS = 4.0f;
            m_moveM = 8.0f;
        }
        m_moveX = 0;

        if (m_roleType == 1)//主角才会记录跳跃点
        {
            // Keeps a rolling window of the five most recent jumps.
            if (JumpPointList.Count == 5)
            {
                JumpPointList.RemoveAt(0);
                JumpMoveDirList.RemoveAt(0);
                JumpComTimeList.RemoveAt(0);
                JumpHighPosList.RemoveAt(0);
            }
            JumpPointList.Add(m_currentPos);
            JumpMoveDirList.Add(m_moveXDir);
            JumpComTimeList.Add(CombatJumpTimes);
            JumpHighPosList.Add(m_targetPos);
        }
    }

    /// <summary>
    /// First-half speed starts at 4 and rises by 1 per step up to the cap, then falls by 0.1 per
    /// step down to 1; with target x 85 and cap 8, steps of 5, 6, 7 and then 8 reach 90 on the 12th
    /// step and start the second half.
    /// </summary>
    private void JumpUpdate()
    {
        if (!m_inJumpStatue || m_isFailStatue)// m_isFailStatue是进入下坠状态
        {
            m_inDropStatue = false;
            return;
        }

        if (m_inDropStatue)
        {
            m_moveS += m_moveSpeed;
            if (m_moveS > m_moveM)
                m_moveS = m_moveM;
        }
        else
        {
            m_moveS -= 0.1f;
            if (m_moveS < 1.0f)
                m_moveS = 1.0f;
        }
        m_moveX += m_moveXDir * m_moveS;// moveXDir是跳跃方向(1或-1)，moveS是x方向的运动速度

        if (m_inDropStatue && Mathf.Abs(m_moveX) >= Mathf.Abs(m_targetPos.x))
            m_inDropStatue = false;

        // The arc ends at twice the target x; the finish callback runs and no position is written
        // this step.
        if (Mathf.Abs(m_moveX) >= Mathf.Abs(m_targetPos.x * 2))
        {
            m_moveX = 0;
            m_finishCalled();
            return;
        }

        // Vertical offset comes from StaticDataManger.getBeiserPosY for the current m_moveX.
        transform.localPosition = m_currentPos + new Vector3(m_moveX, StaticDataManger.getBeiserPosY(m_targetPos, m_moveX), 0);
    }

    /// <summary>
    /// In the first half the arc is mirrored so that it continues from the current spot; in the
    /// second half a wall ends the jump and the role falls.
    /// </summary>
    private void flipJump()
    {
        if (m_inJumpStatue)
        {
            if (m_inDropStatue)
            {
                float moveY = StaticDataManger.getBeiserPosY(m_targetPos, m_moveX);
                // Shifting the start by twice m_moveX horizontally keeps start plus the negated
                // offset at the role's current x.
                m_currentPos = transform.localPosition - new Vector3(-1 * m_moveX, moveY, 0);
                m_targetPos = new Vector3(-1 * m_targetPos.x, m_targetPos.y, m_targetPos.z);
                m_moveX = -1 * m_moveX;
            }
            else
            {
                stopJumpAction();
            }
        }
    }

    private void OnCollisionEnter(Collision coll)
    {
    }

    private void OnCollisionStay(Collision coll)
    {
    }

    private void OnCollisionExit(Collision coll)
    {

    }

    private void OnTriggerEnter(Collider coll)
    {

    }

    private void OnTriggerStay(Collider coll)
    {

    }

    private void OnTriggerExit(Collider coll)
    {

    }


    /// <summary>
    /// Returning true skips all movement for the step. State 0 waits until the girl is no more than
    /// two cells above the main role, which m_tMainRole must point to, and state 1 waits a random
    /// 0.3 to 0.5 s before running. State 3 always returns true; state 2 and any other value return
    /// false.
    /// </summary>
    bool checkScareGirlStatus()
    {
        if (m_scareStatue == 0)
        {
            var yDetal = transform.localPosition.y - m_tMainRole.localPosition.y;
            if (yDetal <= MapConfig.CellSpaceY * 2)//与主角到达同一高度
            {
                m_scareStatue = 1;
                m_scareStartTime = Time.realtimeSinceStartup;
                ElementManger.GetInstance().PlayGirlAction(this.gameObject, "act_fri_" + m_skinId + "_01", true);
                //先恐怖一会儿，然后开始跑，0.3秒到0.5秒
                m_scareStartRunTime = StaticDataManger.getRandomNum(30, 50) / 100f;
            }
            return true;
        }
        else if (m_scareStatue == 1)
        {
            if ((Time.realtimeSinceStartup - m_scareStartTime) > m_scareStartRunTime)
            {
                m_scareStatue = 2;
                // Movement resumes on the next step, because this step still returns true.
                m_moveXDir = StaticDataManger.getRandomNum(0, 2) == 0 ? 1 : -1; //开始跑，其实这时候方向已经被确定了
                ElementManger.GetInstance().PlayGirlAction(this.gameObject, "act_run_" + m_skinId + "_01", true);
            }
            return true;
        }
        else if (m_scareStatue == 3)
        {//从门里逃出后
            return true;
        }
        return false;
    }
}
