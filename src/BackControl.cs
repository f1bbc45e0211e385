/*
 * Runs a small per-frame action queue for the object it sits on. StartZoom fills the queue with a
 * zoom followed by a scene change. SetNextAction moves the head of the queue into actionState, and
 * Update dispatches on that state each frame. Because UpdateZoom advances the queue only once the
 * scale is close enough to the target, the Game scene loads only after the zoom has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public enum enumAction { Idle, Zoom, ChangeScene, Move, Flip, ZoomMove, ZoomMoveBack, ZoomMoveSecond, Delay, DelayShort, Effect, EffectSecond, CallCheckFirst, CallMoveToGroundAfterFlip, CallBackToSlot, ArrangeSlot, ArrangeSlotNoSort }

public class BackControl : MonoBehaviour
{
	#region Variables		

	/// <summary>
	/// Set by the first instance to wake; any later instance leaves it pointing at the first.
	/// </summary>
	public static BackControl Instance;

	float tickTime = 0.2f;

	Vector3 SCALE_ZOOM;

	enumAction actionState;
	System.Collections.ArrayList actionList;

	#endregion

	#region Functions
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		}

		actionList = new System.Collections.ArrayList();
	}

	public void StartZoom(float _scale)
	{
		//Initialize
		SCALE_ZOOM = new Vector3(_scale, _scale, transform.localScale.z);
		//specify actions
		actionList.Clear();
		actionList.Add(enumAction.Zoom);
		actionList.Add(enumAction.ChangeScene);
		SetNextAction();
	}

	//Update State
	void SetNextAction()
	{
		if (actionList.Count > 0) {
			// Items sit as boxed enum values in a non-generic ArrayList, so each one is cast back
			// as it is taken off the front.
			actionState = (enumAction)actionList[0];
			actionList.RemoveAt(0);
		} else {
			actionState = enumAction.Idle;
		}
	}

	void Update()
	{
		switch (actionState) {
			case enumAction.Idle:
				break;
			case enumAction.Zoom:
				UpdateZoom();
				break;
			case enumAction.ChangeScene:
				SceneManager.LoadScene("Game");
				break;
		}
	}

	void UpdateZoom()
	{
		// Lerp with a fixed factor of 0.2 closes a fifth of the remaining gap each frame, so the
		// scale never quite reaches the target and the 0.02 tolerance below ends the step. The >=
		// test assumes the target is larger than the start. Example: from 1 toward 2, x goes 1.2,
		// then 1.36, and so on until it reaches 1.98 and snaps to 2.
		transform.localScale = Vector3.Lerp(transform.localScale, SCALE_ZOOM, tickTime);
		if (transform.localScale.x >= SCALE_ZOOM.x - 0.02f) {
			transform.localScale = SCALE_ZOOM;
			SetNextAction();
		}
	}

	#endregion
}
