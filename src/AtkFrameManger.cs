/*
 * Raises an attack frame toward a followed role once it stops jumping, and pools enemy child
 * objects shown on that frame. Init fills the pool once and resets the frame to half a window
 * height down. AddOneEnemy moves a random pooled enemy into the shown list, and Stop or Init with
 * clearData hides them and returns them to the pool. Logic runs each update and returns true once
 * the role leaves the camera's horizontal range.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AtkFrameManger : MonoBehaviour
{
	public Transform AtkFrame_Obj;
	public Transform AtkEffect_Layer;
	public SkeletonGraphic AtkEffect_SK;
	public Transform FollowCamera;

	/// <summary>
	/// This is the frame's resting height, and Logic never lets it sink below this value.
	/// </summary>
	private float FarAwayRole = -MapConfig.WinSizeY * 0.5f;
	private float WorldFramePosY;
	private float StayTimes = 4f;

	MoveControl FollowRole;

	List<Transform> StoreRoles;
	List<Transform> ShowRoles;
	int FollowTempHigh;
	float FollowTime;
	float AddNewEnemyTime;
	float ShowAtkEffectTime;

	private void Start()
	{
	}

	public void Init(MoveControl role, bool clearData = false)
	{
		if (StoreRoles == null)
		{
			ShowRoles = new List<Transform>();
			StoreRoles = new List<Transform>();

			Transform enemy;
			// The last child is left out of the pool, so this code never toggles it.
			for (int i = 0; i < AtkFrame_Obj.childCount - 1; i++)
			{
				enemy = AtkFrame_Obj.GetChild(i);
				StoreRoles.Add(enemy);
				enemy.gameObject.SetActive(false);
			}
		}

		if (clearData)
		{
			//赶紧回归
			for (int i = 0; i < ShowRoles.Count; i++)
			{
				ShowRoles[i].gameObject.SetActive(false);
			}
			StoreRoles.AddRange(ShowRoles);
			ShowRoles.Clear();
		}
		FollowRole = role;
		WorldFramePosY = FarAwayRole;
		AtkFrame_Obj.localPosition = new Vector3(0, WorldFramePosY, 0);
		gameObject.SetActive(true);

		FollowTempHigh = FollowRole.JumpHighTimes;
		FollowTime = Time.realtimeSinceStartup;
	}

	public void Stop()
	{
		gameObject.SetActive(false);
		if (ShowRoles != null)
		{
			for (int i = 0; i < ShowRoles.Count; i++)
			{
				ShowRoles[i].gameObject.SetActive(false);
			}
			StoreRoles.AddRange(ShowRoles);
			ShowRoles.Clear();
		}
	}

	public void AddOneEnemy()
	{
		if (StoreRoles.Count == 0)
		{
			return;
		}
		int index = StaticDataManger.getRandomNum(0, StoreRoles.Count);
		Transform enemy = StoreRoles[index];
		ShowRoles.Add(enemy);
		StoreRoles.RemoveAt(index);
		enemy.gameObject.SetActive(true);
	}

	public bool Logic(float moveScale)
	{
		//返回值，true为超出范围，置无效ataskframe,false为继续存在
		//角色超出摄像机范围
		if (FollowRole.transform.localPosition.x - MapConfig.WinSizeX / 2 < FollowCamera.localPosition.x - MapConfig.WinSizeX / 2 ||
			FollowRole.transform.localPosition.x - MapConfig.WinSizeX / 2 > FollowCamera.localPosition.x + MapConfig.WinSizeX / 2)
		{
			// Both sides subtract half a width, so this fires when the role's x is left of the
			// camera's x or more than one full window width to its right.
			return true;
		}

		float nowTime = Time.realtimeSinceStartup;

		//没有跳跃才继续计算
		if (FollowRole.JumpHighTimes == FollowTempHigh)
		{
			//开始算时间
			if (nowTime - FollowTime >= StayTimes)
			{
				// After StayTimes seconds with no new jump, the frame climbs 1 + moveScale units
				// per call. A jump resets FollowTime, and the frame then sinks 1 unit per call.
				WorldFramePosY += 1 * (1 + moveScale);
				if (ShowAtkEffectTime == 0 || (ShowAtkEffectTime > 0 && nowTime - ShowAtkEffectTime > MapConfig.AtkEffectLimitTime))
				{
					ShowAtkEffectTime = nowTime;
					AtkEffect_SK.gameObject.SetActive(true);
					// The Z-scale tween works as a 2.33 second timer that hides the effect again.
					AtkEffect_SK.transform.DOScaleZ(1, 2.33f).OnComplete(() =>
					{
						AtkEffect_SK.gameObject.SetActive(false);
					});
					AtkEffect_SK.AnimationState.ClearTracks();
                    AtkEffect_SK.AnimationState.SetAnimation(0, "act_bq1", false);
				}
				// From 5.5 seconds without a jump, GameManger is asked for another follow role at
				// most once per second.
				if (nowTime - FollowTime >= StayTimes + 1.5f && nowTime - AddNewEnemyTime > 1f)
				{
					AddNewEnemyTime = nowTime;
					GameManger.M_Instance.AddFollowRole();
				}
			}
			else
			{
				WorldFramePosY--;
				if (WorldFramePosY < FarAwayRole)
				{
					WorldFramePosY = FarAwayRole;
				}
			}
		}
		else
		{
			FollowTime = Time.realtimeSinceStartup;
			FollowTempHigh = FollowRole.JumpHighTimes;
		}

		AtkFrame_Obj.localPosition = new Vector3(0, WorldFramePosY, 0);
		return false;
	}

	void ci()
	{
		AtkEffect_SK.gameObject.SetActive(false);
	}
}
