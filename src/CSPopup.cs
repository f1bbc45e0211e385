/*
 * Restore popup that looks up this player's saved restart count on a web page and offers to copy
 * it into DataManager. Each time it is enabled it builds per-player tags from the uppercase user
 * ID, shows the local count and starts GetRecoveryInfo. That coroutine downloads the page, keeps
 * the text from the start marker onward and parses the number between the player's tags. BtnOk
 * saves the count only when one was found, and the object survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CSPopup : MonoBehaviour
{
	const string URL_RECOVERY = "https://settings.example/cs/100";

	#region Variables  

	public Text txtKing;

	public Text txtKingLocal;

	public Text txtQuestion;

	public Text txtPlayerID;

	int miRecoveryNumber = 0;

	string strRecoveryInfo = string.Empty;

	string tagIDOpen = "{아이디}";

	string tagIDClose = "{/아이디}";

	string strUserID = string.Empty;

	#endregion

	#region Functions

	// Awake is called when the script instance is being loaded.
	void Awake()
	{

		DontDestroyOnLoad(this.gameObject);
	}

	void OnEnable()
	{
		strUserID = MyGoogle.Instance.GetUserID().ToUpper();
		// Doubled braces are literal braces in string.Format, so an ID of AB123 gives the tags
		// {AB123} and {/AB123}.
		tagIDOpen = string.Format("{{{0}}}", strUserID);
		tagIDClose = string.Format("{{/{0}}}", strUserID);

		txtPlayerID.text = string.Format("사용자 : {0}", strUserID);
		txtKingLocal.text = string.Format("맞고왕 등극 총 {0}회", DataManager.miRestartCount);
		// -1 until the page is read and holds this player's count; OK restores nothing meanwhile.
		miRecoveryNumber = -1;
		StartCoroutine(GetRecoveryInfo());
	}

	void SetText()
	{
		txtKing.text = string.Format("맞고왕 등극 총 {0}회", miRecoveryNumber);
		txtQuestion.text = "데이터를 복원하시겠습니까?";
	}

	public void BtnCancel()
	{
		SoundManager.Instance.PlayEffect(enumEffect.btn);
		this.gameObject.SetActive(false);
	}

	public void BtnOk()
	{
		SoundManager.Instance.PlayEffect(enumEffect.btn);
		//복원하기
		if (miRecoveryNumber != -1) {
			DataManager.miRestartCount = miRecoveryNumber;
			DataManager.Instance.Save();
		}
		this.gameObject.SetActive(false);
	}

	IEnumerator GetRecoveryInfo()
	{
		WWW www = new WWW(URL_RECOVERY);
		yield return www;
		if (www.error == null) {
			int iStart = www.text.IndexOf("{시작}");
			int iEnd = www.text.Length;
			// Everything before the start marker is dropped, so the tag searches only look at text
			// from the marker onward.
			strRecoveryInfo = www.text.Substring(iStart, iEnd - iStart);

			miRecoveryNumber = 0;
			// A result of -1 means this player's open tag is absent; that value keeps BtnOk from
			// restoring anything.
			miRecoveryNumber = GetValueByTag(tagIDOpen, tagIDClose);
			if (miRecoveryNumber == -1) {
				txtQuestion.text = "복원할 데이터가 없습니다.";
			} else {
				SetText();
			}
			www.Dispose();
		} else {
			txtQuestion.text = "인터넷 연결을 확인해 주세요.";
			www.Dispose();
			yield break;
		}
	}

	/// <summary>
	/// Reads the integer between the first occurrence of open and the first occurrence of close.
	/// Example: in "{AB}12{/AB}", iS becomes 4 after skipping the open tag, iE is 6, and the two
	/// characters "12" parse to 12. A length of zero or less falls back to a single character.
	/// </summary>
	int GetValueByTag(string open, string close)
	{
		int iS = 0;
		int iE = 0;
		int iLen = 1;
		int iVal = 0;


		iS = strRecoveryInfo.IndexOf(open);
		if (iS == -1) return -1;
		iS += open.Length;

		iE = strRecoveryInfo.IndexOf(close);
		iLen = iE - iS;

		iVal = int.Parse(strRecoveryInfo.Substring(iS, iLen <= 0 ? 1 : iLen));
		return iVal;
	}


	#endregion
}
