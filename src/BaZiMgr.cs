/*
 * Tests a shot against a set of targets using the position of the MiaoZhuanJin anchor. It raises a
 * hit or miss event, and raises the success event once the first three targets are shown.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using RenvaDex;
using RenvaDex.Game;

public class BaZiMgr : MonoBehaviour {
	public Transform MiaoZhuanJin;

	public BaZiData[] BaZis;

	public UnityEvent InTargetEvent;

	public UnityEvent MissTargetEvent;

	public UnityEvent SucceedEvent;

	public bool isSucceed;

	[Serializable]
	public class BaZiData {
		public Transform BaZi;

		public Vector2 vector;

		public bool BaZi_Bool;

		public ShowHide showHide;
	}

	public void Start() {
	}

	public void OnEnable() {
		// Enabling clears every target's hit flag and the success flag, so the sequence can be
		// played again.
		for (int i = 0; i < BaZis.Length; i++) {
			BaZis[i].BaZi_Bool = false;
		}
		isSucceed = false;
	}

	public void OnDisable() {
	}
	public void ShootFun() {
		bool hit = false;
		// The loop does not stop at the first hit, so overlapping targets are all registered by a
		// single shot.
		for (int i = 0; i < BaZis.Length; i++) {
			if (JudgeHitFun(BaZis[i], MiaoZhuanJin)) {
				hit = true;
			}
		}
		if (hit) {
			Debug.Log("中靶");
			InTargetEvent?.Invoke();
		} else {
			Debug.Log("脱靶");
			MissTargetEvent?.Invoke();
		}
		// Success is checked only until it has fired once, so SucceedEvent is raised at most once
		// per enable.
		if (!isSucceed) {
			JudgeSucceed();
		}
	}

	public bool JudgeHitFun(BaZiData mark, Transform anchor) {
		Vector3 offset = anchor.position - mark.BaZi.position;
		// The test uses a box with half-widths given by vector, on x and y only. For example, with
		// vector (0.5, 0.5), an offset of (0.3, -0.6) misses because |-0.6| is not below 0.5.
		if (Mathf.Abs(offset.x) < mark.vector.x && Mathf.Abs(offset.y) < mark.vector.y) {
			mark.BaZi_Bool = true;
			mark.showHide.Show();
			return mark.BaZi_Bool;
		}
		return false;
	}

	public void JudgeSucceed() {
		bool allShown = true;
		// Only the first three entries are checked, so BaZis needs at least three elements.
		for (int i = 0; i < 3; i++) {
			if (!BaZis[i].showHide.currentState) {
				allShown = false;
			}
		}
		if (allShown) {
			isSucceed = true;
			SucceedEvent?.Invoke();
			Debug.Log("打靶子成功");
		}
	}
}
