/*
 * Skill popup that lists buttons for the enemy card types the player can steal. On enable it hides
 * all the buttons, then shows each one whose item the enemy holds, stacking the shown buttons into
 * the posBtns slots in order. If none qualify, it shows a toast and closes. UseSkill closes the
 * popup on the close item; otherwise it spends one of the player's matching items and steals the
 * card.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSkill : BasePop
{
	public GameObject[] objBtns;
	/// <summary>
	/// Slots are handed out in order, not by button: the first button shown takes y -0.4, the next
	/// takes 0.1, and so on, whatever its index.
	/// </summary>
	Vector3[] posBtns = new Vector3[6] { new Vector3(0.8f, -0.4f, -2.5f), new Vector3(0.8f, 0.1f, -2.5f), new Vector3(0.8f, -0.9f, -2.5f), new Vector3(0.8f, 0.6f, -2.5f), new Vector3(0.8f, -1.4f, -2.5f), new Vector3(0.8f, -1.9f, -2.5f) };

	void OnEnable()
	{
		CheckUsableSkill();
	}

	void CheckUsableSkill()
	{
		for (int i = 0; i < objBtns.Length; i++) {
			objBtns[i].SetActive(false);
		}


		// count is the number of buttons shown so far, and so also the next free slot; with six
		// checks it never goes past the six slots. Example: if only hongdan and pi exist, hongdan
		// takes slot 0 and pi takes slot 1.
		int count = 0;
		if (PlayManager.Instance.enemy.CheckExist(enumItem.gwang)) {
			objBtns[0].SetActive(true);
			objBtns[0].transform.position = posBtns[count];
			count++;
		}
		if (PlayManager.Instance.enemy.CheckExist(enumItem.hongdan)) {
			objBtns[1].SetActive(true);
			objBtns[1].transform.position = posBtns[count];
			count++;
		}
		if (PlayManager.Instance.enemy.CheckExist(enumItem.chungdan)) {
			objBtns[2].SetActive(true);
			objBtns[2].transform.position = posBtns[count];
			count++;
		}
		if (PlayManager.Instance.enemy.CheckExist(enumItem.chodan)) {
			objBtns[3].SetActive(true);
			objBtns[3].transform.position = posBtns[count];
			count++;
		}
		if (PlayManager.Instance.enemy.CheckExist(enumItem.godori)) {
			objBtns[4].SetActive(true);
			objBtns[4].transform.position = posBtns[count];
			count++;
		}
		if (PlayManager.Instance.enemy.CheckExist(enumItem.pi)) {
			objBtns[5].SetActive(true);
			objBtns[5].transform.position = posBtns[count];
			count++;
		}

		if (count <= 0) {
			UNative.Instance.ShowToastShort("상대방에게 기술을 사용할 패가 없는 듯 하오.");
			this.gameObject.SetActive(false);
		}
	}

	public void UseSkill(enumItem _item)
	{
		//종료일 때
		if (_item == enumItem.close ) {
			SoundManager.Instance.PlayEffect(enumEffect.btn);
			this.gameObject.SetActive(false);
			return;
		}

		// 아이템 확인한다.
		if (DataManager.Instance.GetItemCount(_item) <= 0) {
			UNative.Instance.ShowToastShort("기술이 부족하니 충전한 후에 사용하시구려~");
			return;
		}

		DataManager.Instance.ReduceItem(_item);

		//상대방카드 빼앗아오기
		PlayManager.Instance.user.StealCard(_item);

		this.gameObject.SetActive(false);
	}
}
