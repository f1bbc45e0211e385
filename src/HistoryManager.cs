/*
 * Drives the history screen. Start fills the header, then one ribbon and one text block for each
 * saved record from DataManager. Buttons lead to cloud saves, the leaderboard and the main scene.
 * The load and save buttons pass MyGoogle this object and the name of a method here, which shows
 * the matching popup. Tapping a hidden button five times opens the restore popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class HistoryManager : MonoBehaviour
{
	#region Variables 

	/// <summary>
	/// 시작시점 텍스트
	/// </summary>
	public Text txtStart;

	/// <summary>
	/// 리본 이미지
	/// </summary>
	public GameObject[] images;

	/// <summary>
	/// 갱신 텍스트들
	/// </summary>
	public Text[] arrayTextHistory;

	public GameObject popSavedGameForLoad;
	public GameObject popSavedGameForSave;

	public GameObject popCS;

	int miHitCount = 0;

	#endregion


	#region Functions

	// Use this for initialization
	void Start()
	{
		miHitCount = 0;
		SetText();
	}

	void SetText()
	{
		// With no records, only a message is shown, plus the current count when that count is
		// above zero.
		if (DataManager.miRecordCount < 1) {
			if (DataManager.miRestartCount > 0) {
				txtStart.text = "연대기에 저장된 정보가 없습니다." + string.Format("(현재 {0}대 맞고왕)", DataManager.miRestartCount);
			} else {
				txtStart.text = "연대기에 저장된 정보가 없습니다.";
			}
		} else {
			DateTime dtStart = U.GetDateFromString(DataManager.msStartDate);
			txtStart.text = string.Format("기록시작 {0}년 {1}월 (현재 {2}대 맞고왕)", U.GetGanjiYear(dtStart.Year), dtStart.Month, DataManager.miRestartCount);
			// images and arrayTextHistory must each hold at least miRecordCount entries, one per
			// record.
			for (int i = 0; i < DataManager.miRecordCount; i++) {
				images[i].SetActive(true);
				arrayTextHistory[i].gameObject.SetActive(true);
				S_Record record = DataManager.Instance.GetRecordAtIndex(i);
				// The win rate counts wins against wins plus losses only, so draws do not lower
				// it, and zero wins skips the division and shows 0. Example: 3 wins, 2 draws and 1
				// loss give 100*3/4 = 75.
				arrayTextHistory[i].text = string.Format("{0}대왕 ({1})\n총 {2}승 {3}무 {4}패\n{5} 획득\n승률 {6}%"
					,record.line
					,U.GetDateFromStringYMD(record.start) + "~" + U.GetDateFromStringYMD(record.end)
					,record.win, record.draw, record.lose
					,U.GetStringNumber(record.winMoney)
					,record.win == 0 ? 0 : Mathf.Round(100 * record.win / (record.win + record.lose)));
			}
		}
	}

	public void BtnLoad()
	{
		SoundManager.Instance.PlayEffect(enumEffect.btn);

		DataManager.Instance.UpdateTotalPlayTimeMinutes();

		// This passes this object and the name ShowLoadPopup, a public method below that activates
		// the load popup.
		MyGoogle.Instance.OpenSavedGame(this.gameObject, "ShowLoadPopup");
	}

	public void ShowLoadPopup()
	{
		popSavedGameForLoad.SetActive(true);
	}

	public void BtnSave()
	{
		SoundManager.Instance.PlayEffect(enumEffect.btn);

		MyGoogle.Instance.OpenSavedGame(this.gameObject, "ShowSavedPopupForSave");
	}

	public void ShowSavedPopupForSave()
	{
		popSavedGameForSave.SetActive(true);
	}

	public void BtnRank()
	{
		SoundManager.Instance.PlayEffect(enumEffect.btn);

		MyGoogle.Instance.OpenLeaderBoard();

	}

	public void BtnExit()
	{
		SoundManager.Instance.PlayEffect(enumEffect.btn);
		SceneManager.LoadScene("Main");
	}

	public void BtnHidden()
	{
		miHitCount++;

		// The counter is reset only in Start, so the fifth tap and every later tap open popCS.
		if (miHitCount > 4) {
			popCS.SetActive(true);
		}
	}

	#endregion
}
