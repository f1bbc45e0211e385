/*
 * Handles the in-game slide-up menu. ButtonAction maps each menu entry to a settings change, a
 * scene load, a Google Play call or a store link. MoveToInside and MoveToOutside tween the menu
 * between two heights while switching a touch guard. A screenshot chain runs through Invoke and
 * coroutines: it hides the menu, captures, plays a camera sound, flashes sprBox in and out, shows
 * the menu again and then shares.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SlideMenu : MonoBehaviour {

	public GameObject objBackground;
	public GameObject objTouchGuard;
	public SpriteRenderer sprBox;

	Vector3 posIn;
	Vector3 posOut;

	public bool isInside = false;
	float mfSpeed = 0.2f;

	void Awake()
	{
		// The open position is 2.1 units above the closed one.
		posIn = new Vector3 (0f, -4.4f, -4f);
		posOut = new Vector3 (0f, -6.5f, -4f);
	}

	// 메뉴 슬라이드 시 버튼 액션 메세지
	public void ButtonAction(enumMenu _type)
	{
		switch (_type) {
		case enumMenu.Sound:
			DataManager.mbSound = !DataManager.mbSound;
			// Each settings change is followed by Save.
			DataManager.Instance.Save ();
			break;
		case enumMenu.Speed:
			DataManager.Instance.SpeedUp ();
			DataManager.Instance.Save ();
			break;
		case enumMenu.Background:
			DataManager.Instance.ChangeBackground ();
			// Both info panels recolor their text after a background change.
			PlayManager.Instance.userInfo.SetTextColor ();
			PlayManager.Instance.enemyInfo.SetTextColor ();
			DataManager.Instance.Save ();
			break;
		case enumMenu.Rank:
			MyGoogle.Instance.OpenLeaderBoard();
			break;
		case enumMenu.Share:
			// Share goes straight to DelayShare, without the capture sequence.
			DelayShare();
			break;
		case enumMenu.Exit:
			SceneManager.LoadScene ("Main");
			break;
		case enumMenu.Google:
			// This works as a toggle: if already signed in, it logs out; otherwise it starts
			// login.
			if(MyGoogle.Instance.CompleteAuth())
			{
				MyGoogle.Instance.LogOut();
			}
			else
			{
				MyGoogle.Instance.StartLogin ();
			}
			break;
		case enumMenu.Update:
			Application.OpenURL ("market://details?id=kr.velvavan.gostop_king");
			break;
		case enumMenu.Email:
			// Email does nothing.
			break;
		case enumMenu.MoreGames:
			Application.OpenURL ("market://dev?id=YOUR_DEVELOPER_ID");
			break;
		case enumMenu.Back:
			MoveToOutside();
			break;
		// 아이템 장착페이지로
		case enumMenu.Item:
			SceneManager.LoadScene ("Skill");
			break;
		}
	}

	public void CallbackFromGoogle()
	{
	}

	void CaptureAndShare()
	{
		// 슬라이드 메뉴 내리고
		MoveToOutside ();

		// Invoke calls methods by name, so renaming DelayCapture, DelayEffect or DelayShare means
		// changing these strings too. The 0.2 s wait equals the slide duration, so the menu is out
		// of view before the capture.
		Invoke ("DelayCapture", 0.2f);
	}

	void DelayCapture()
	{
		// 캡쳐는 딜레이 이후...:)
		UNative.Instance.CaptureScreen ();

		Invoke ("DelayEffect", 0.2f);
	}

	void DelayEffect()
	{
		// 이펙트
		SoundManager.Instance.PlayEffect (enumEffect.camera);
		StartCoroutine ("IEFadeIn");
	}

	IEnumerator IEFadeIn()
	{
		float currentTime = 0f;
		while(currentTime < 0.2f)
		{
			// Alpha follows elapsed time; for example, 0.1 s gives 0.5. The loop exits before
			// alpha reaches exactly 1.
			float alpha = Mathf.Lerp (0f, 1f, currentTime / 0.2f);
			sprBox.color = new Color (sprBox.color.r, sprBox.color.g, sprBox.color.b, alpha);
			currentTime += Time.deltaTime;
			yield return new WaitForSeconds (0.01f);
		}
		// The fade-in waits for the whole fade-out, so MoveToInside and the share come after the
		// full flash.
		yield return StartCoroutine (IEFadeOut ());
	}

	IEnumerator IEFadeOut()
	{
		float currentTime = 0f;
		while(currentTime < 0.4f)
		{
			float alpha = Mathf.Lerp (1f, 0f, currentTime / 0.4f);
			sprBox.color = new Color (sprBox.color.r, sprBox.color.g, sprBox.color.b, alpha);


			currentTime += Time.deltaTime;
			// The last step forces full transparency, since the time-based Lerp stops short of 0.
			if (currentTime >= 0.4f) {
				sprBox.color = new Color (sprBox.color.r, sprBox.color.g, sprBox.color.b, 0f);
			}
			yield return new WaitForSeconds (0.01f);
		}

		MoveToInside ();

		Invoke ("DelayShare", 0.5f);
	}

	void DelayShare()
	{
		// With a positive best score, the message includes the user's wealth; otherwise a fixed
		// invitation is sent.
		if (DataManager.mlUserBestScore > 0) {
			UNative.Instance.SendShare ("Gostop King", "저의 재산은 " 
				+ U.GetStringNumber (DataManager.mlUserWealth) + "입니다" + "\n"
				+ "https://play.google.com/store/apps/details?id=kr.velvavan.gostop_king");
		} else {
			UNative.Instance.SendShare ("Gostop King", "맞고왕 정말 재미있어요. 해보세요~" + "\n"
				+ "https://play.google.com/store/apps/details?id=kr.velvavan.gostop_king");
		}
	}


	// 슬라이드 메뉴
	public void MoveToInside()
	{
		isInside = true;
		SoundManager.Instance.PlayEffect (enumEffect.btn);
		// The touch guard is on only while the menu is open.
		objTouchGuard.SetActive (true);
		TweenMove (posIn, true);
	}

	public void MoveToOutside()
	{
		isInside = false;
		SoundManager.Instance.PlayEffect (enumEffect.btn);
		objTouchGuard.SetActive (false);
		TweenMove (posOut, false);
	}

	public void ShowPlayButton()
	{
	}

	void TweenMove(Vector3 _pos, bool bCallback)
	{
		if (bCallback) {
			// Here mfSpeed is the tween duration in seconds. Only the opening tween gets the
			// completion callback.
			LeanTween.move (this.gameObject, _pos, mfSpeed).setEase (LeanTweenType.easeInQuint).setOnComplete (ShowPlayButton);
		} else {
			LeanTween.move (this.gameObject, _pos, mfSpeed).setEase (LeanTweenType.easeInQuint);
		}
	}
}
