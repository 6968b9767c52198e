/*
 * Drives one Spine-animated enemy across the platforms in a MapControl's HorizontalList. It spawns
 * at a random spot on a platform, then alternates between walking back and forth and jumping along
 * a Bezier arc to the next platform. When a map's platforms run out, it moves on to the next map
 * in GameManger.M_Instance.CurrentMapList. SetRoleSise must run before DoLogic, because it sets
 * the map, the followed role and the spawn state. Each DoLogic call advances the enemy one step.
 * It returns true when the enemy is far above the followed role, its map is inactive, or it has no
 * map left to jump to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class EnemyControl : MonoBehaviour
{
	public SkeletonGraphic roleSpin;
	[HideInInspector]
	public RectTransform roleRect;
	[HideInInspector]
	public MapControl InMapControl;
	private MoveControl FollowRole;
	private int InBlankIndex;
	private float EnemyTimes;
	private Tweener jumpTween;
	/// <summary>
	/// 1 is the jump state and 0 is walking; the EnemyTimes and InBlankTimes timer decides when the
	/// state flips.
	/// </summary>
	private int InBlankState = 1;
	/// <summary>
	/// SetRoleSise does not reset this, so a reused enemy keeps the last value set by the logic
	/// below.
	/// </summary>
	private float InBlankTimes = 2f;
	private bool inJump;
	private int moveDir = 1;
	private float MoveDetal;
	/// <summary>
	/// Spawn or landing x offset from the platform's left edge; MoveDetal is the walked distance
	/// added to it.
	/// </summary>
	private int randLength;
	private bool activeLogic;
	private Vector3[] bezierArray;
	private int bezierIndex;

	private void Start()
	{
	}

	public void ChangeSpinAnimate(string actName, bool isloop)
	{
		this.roleSpin.AnimationState.ClearTracks();
		this.roleSpin.AnimationState.SetAnimation(0, actName, isloop);
	}

	public void SetRoleSise(Vector2 sizeDelta, MapControl map, MoveControl followRole)
	{
		if (this.roleRect == null)
		{
			this.roleRect = base.transform.GetComponent<RectTransform>();
		}
		this.roleRect.sizeDelta = sizeDelta;
		this.FollowRole = followRole;
		this.InMapControl = map;
		this.EnemyTimes = 0f;
		this.InBlankState = 1;
		this.moveDir = 1;
		this.inJump = false;
		this.activeLogic = false;
		this.jumpTween = null;
		this.InBlankIndex = StaticDataManger.getRandomNum(5, this.InMapControl.HorizontalList.Count);
		float platformWidth = this.InMapControl.HorizontalList[this.InBlankIndex].sizeDelta.x;
		// Keeps the spawn point between 1/8 and 7/8 of the platform width. Example: width 400
		// gives bounds 50 and 350, placed from -150 to 150 around the platform centre below.
		this.randLength = StaticDataManger.getRandomNum((int)(platformWidth / 8f * 1f), (int)(platformWidth / 8f * 7f));
		// Puts the feet on the platform: half the enemy height plus half the frame height above
		// the platform centre.
		Vector3 startPos = this.InMapControl.HorizontalList[this.InBlankIndex].localPosition + new Vector3(this.randLength - (int)platformWidth / 2, (sizeDelta.y + MapConfig.FrameHeight) * 0.5f, 0f);
		base.transform.localPosition = this.InMapControl.transform.localPosition + startPos;
		this.roleSpin.color = Color.white;
		this.ChangeSpinAnimate("act_Idle", true);
		base.transform.localScale = new Vector3(this.moveDir, 1f, 1f);
	}

	public void StopAction()
	{
		if (this.jumpTween != null)
		{
			this.jumpTween.Kill(false);
		}
	}

	public bool DoLogic()
	{
		if (!this.activeLogic)
		{
			// Stays dormant until it is within 5 CellSpaceY above the followed role. Once active,
			// being 11 CellSpaceY or more above it ends the enemy with true.
			if (base.transform.localPosition.y - this.FollowRole.transform.localPosition.y <= MapConfig.CellSpaceY * 5f)
			{
				this.activeLogic = true;
			}
			else
			{
				return false;
			}
		}
		else if (base.transform.localPosition.y - this.FollowRole.transform.localPosition.y >= MapConfig.CellSpaceY * 11f)
		{
			return true;
		}
		if (this.InMapControl.gameObject.activeSelf)
		{
			// State 0 lasts 0.5 s of walking. Entering state 1 sets InBlankTimes to 1000, so the
			// timer effectively stops and the end of the jump decides what comes next.
			if (Time.realtimeSinceStartup - this.EnemyTimes >= this.InBlankTimes)
			{
				if (this.InBlankState == 0)
				{
					this.InBlankState = 1;
					this.InBlankTimes = 1000f;
				}
				else
				{
					this.InBlankState = 0;
					this.InBlankTimes = 0.5f;
					this.ChangeSpinAnimate("act_walk", true);
					this.MoveDetal = 0f;
				}
				this.EnemyTimes = Time.realtimeSinceStartup;
			}
			if (this.InBlankState == 0)
			{
				this.WalkLogic();
			}
			else if (this.InBlankState == 1 && !this.inJump)
			{
				return this.JumpLogic();
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Moves 5 units per call and bounces at half the enemy width from either platform edge. It
	/// clamps MoveDetal so the enemy sits exactly at the limit when it turns.
	/// </summary>
	private void WalkLogic()
	{
		float platformWidth = this.InMapControl.HorizontalList[this.InBlankIndex].sizeDelta.x;
		float walkStep = 5f;
		if (this.moveDir == 1)
		{
			this.MoveDetal += walkStep;
			if (this.randLength + this.MoveDetal >= platformWidth - this.roleRect.sizeDelta.x / 2f)
			{
				this.moveDir = -1;
				this.MoveDetal = platformWidth - this.roleRect.sizeDelta.x / 2f - this.randLength;
			}
		}
		else
		{
			this.MoveDetal -= walkStep;
			if (this.randLength + this.MoveDetal < this.roleRect.sizeDelta.x / 2f)
			{
				this.moveDir = 1;
				this.MoveDetal = this.roleRect.sizeDelta.x / 2f - this.randLength;
			}
		}
		Vector3 standOffset = new Vector3(this.randLength + this.MoveDetal - (int)platformWidth / 2, this.roleRect.sizeDelta.y / 2f + MapConfig.FrameHeight / 2f, 0f);
		base.transform.localPosition = this.InMapControl.transform.localPosition + this.InMapControl.HorizontalList[this.InBlankIndex].localPosition + standOffset;
		base.transform.localScale = new Vector3(this.moveDir, 1f, 1f);
	}

	private bool JumpLogic()
	{
		List<MapControl> currentMapList = GameManger.M_Instance.CurrentMapList;
		// Advances to the next platform. Past the last one it continues on the next map in the
		// list; with no next map, it stays on the last platform and returns true.
		this.InBlankIndex++;
		if (this.InBlankIndex >= this.InMapControl.HorizontalList.Count)
		{
			int mapIndex = currentMapList.IndexOf(this.InMapControl);
			if (mapIndex >= 0)
			{
				if (mapIndex + 1 < currentMapList.Count)
				{
					this.InMapControl = currentMapList[mapIndex + 1];
					this.InBlankIndex = 0;
				}
				else
				{
					this.InBlankIndex = this.InMapControl.HorizontalList.Count - 1;
					this.InBlankTimes = 0f;
					return true;
				}
			}
			else
			{
				return true;
			}
		}
		float platformWidth = this.InMapControl.HorizontalList[this.InBlankIndex].sizeDelta.x;
		this.randLength = StaticDataManger.getRandomNum((int)(platformWidth / 8f * 1f), (int)(platformWidth / 8f * 7f));
		Vector3 standOffset = new Vector3(this.randLength - (int)platformWidth / 2, this.roleRect.sizeDelta.y / 2f + MapConfig.FrameHeight / 2f, 0f);
		Vector3 landPos = this.InMapControl.transform.localPosition + this.InMapControl.HorizontalList[this.InBlankIndex].localPosition + standOffset;
		// The middle anchor lies halfway across horizontally and 110 plus half the frame height
		// above the start, which sets the height of the arc.
		Vector3 arcOffset = new Vector3((landPos.x - base.transform.localPosition.x) / 2f, 110f + MapConfig.FrameHeight / 2f, 0f);
		Vector3[] anchors = new Vector3[]
		{
			base.transform.localPosition,
			base.transform.localPosition + arcOffset,
			landPos
		};
		Vector3[] controlPoints = Bezier.controlPointGenerator(anchors);
		this.bezierArray = Bezier.parameterizeCPs(controlPoints, 30, 0.001f);
		// The final sample is forced to the exact landing point so the enemy ends on the platform.
		this.bezierArray[this.bezierArray.Length - 1] = landPos;
		this.moveDir = ((landPos.x > base.transform.localPosition.x) ? 1 : -1);
		base.transform.localScale = new Vector3(this.moveDir, 1f, 1f);
		this.inJump = true;
		this.bezierIndex = 0;
		this.ChangeSpinAnimate("act_Jump", true);
		this.DoObjectTranMove();
		return false;
	}

	/// <summary>
	/// Plays the arc as a chain of near-instant tweens, one per sample, each started from the
	/// previous tween's OnComplete. The chain ends at the end of the array or at an entry equal to
	/// the zero vector.
	/// </summary>
	private void DoObjectTranMove()
	{
		this.jumpTween = base.transform.DOLocalMove(this.bezierArray[this.bezierIndex], 1E-05f, false).SetEase(Ease.Linear).OnComplete(delegate
		{
			this.bezierIndex++;
			if (this.bezierIndex >= this.bezierArray.Length || (this.bezierIndex < this.bezierArray.Length && this.bezierArray[this.bezierIndex] == Vector3.zero))
			{
				this.bezierIndex = 0;
				this.inJump = false;
				this.jumpTween = null;
				// Zeroing EnemyTimes expires the 1000 s timer only after 1000 s of run time, so
				// until then the enemy stays in state 1 and jumps again on the next DoLogic.
				// Zeroing InBlankTimes expires the timer at once, so the next call switches to
				// walking.
				if (StaticDataManger.getRandomNum(0, 100) < 50)
				{
					this.EnemyTimes = 0f;
				}
				else
				{
					this.InBlankTimes = 0f;
				}
				this.ChangeSpinAnimate("act_walk", true);
			}
			else
			{
				this.DoObjectTranMove();
			}
		});
	}
}
