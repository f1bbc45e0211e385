/*
 * Shows the user's captured cards, a fixed name label and current wealth on a panel that slides in
 * from the right. MoveToInside redraws the four card groups from PlayManager.Instance.user and
 * updates the text before setting the target. Update then eases the panel toward the target, and
 * the Back action sends it out again.
 */
using UnityEngine;
using UnityEngine.UI;

// 유저화투 판
public class UserPanel : MonoBehaviour 
{
	public GameObject txtName;
	public GameObject txtMoney;

	Vector3 target;
	Vector3 posIn;
	Vector3 posOut;

    public GameObject objTwenty;
    public GameObject objTen;
    public GameObject objFive;
    public GameObject objOne;
    
    public bool isInside = false;
    /// <summary>
    /// Each frame the panel covers 20% of the remaining gap: starting 10 units out, it is 8, then
    /// 6.4, then 5.12 away, and it never lands exactly.
    /// </summary>
    float mfSpeed = 0.2f;

	void Awake()
	{
		posIn = new Vector3(0, 0, -5);
		posOut = new Vector3(10, 0, -5);
		// The panel starts targeting the hidden spot to the right, opposite the enemy panel.
		target = posOut;

		SetTextValue ();
	}

	// 버튼이벤트
	public void ButtonAction(enumMenu _type)
	{
		switch(_type)
		{
		case enumMenu.Back:
			MoveToOutside ();
			break;
		}
	}

	public void MoveToInside()
	{
		isInside = true;

		// 화투카드 세팅
		DrawCards ();
		// 이름과 금액 세팅
		SetTextValue ();

		// The target changes only after the cards and text are set.
		SetTarget (posIn);
	}

	public void MoveToOutside()
	{
		isInside = false;
		SetTarget (posOut);
	}

	void SetTarget(Vector3 _target)
	{
		target = _target;
	}

	void Update()
	{
		this.transform.position = Vector3.Lerp (transform.position, target, mfSpeed);
	}

	void SetTextValue() {
		txtName.GetComponent<Text> ().text = "나";
        txtMoney.GetComponent<Text>().text = S.Number2Hangle(DataManager.mlUserWealth);
    }

	void DrawCards()
	{
        // Everything is cleared first, so a slot now holding fewer cards shows none from before.
        HideAllChild();

		int nIndex = 0;

		//20점....
		foreach (GameObject item in PlayManager.Instance.user.slotTwenty.cards) {
			GameObject objCard;
			// The n-th card of a slot uses the child named card{n}, counting from 1. A group needs
			// one such child per card its slot can hold, or Find returns null.
			objCard = objTwenty.transform.Find ("card" + (nIndex + 1)).gameObject;
			objCard.SetActive (true);
			objCard.GetComponent<SpriteRenderer> ().sprite = PlayManager.Instance.GetCardSprite (item.GetComponent<Card> ().Index);
			nIndex++;
		}

		nIndex = 0;
		// Numbering starts again at card1 for each group.
		foreach (GameObject item in PlayManager.Instance.user.slotTen.cards) {
			GameObject objCard;
			objCard = objTen.transform.Find ("card" + (nIndex + 1)).gameObject;
			objCard.SetActive (true);
			objCard.GetComponent<SpriteRenderer> ().sprite = PlayManager.Instance.GetCardSprite (item.GetComponent<Card> ().Index);
			nIndex++;
		}

		nIndex = 0;
		foreach (GameObject item in PlayManager.Instance.user.slotFive.cards) {
			GameObject objCard;
			objCard = objFive.transform.Find ("card" + (nIndex + 1)).gameObject;
			objCard.SetActive (true);
			objCard.GetComponent<SpriteRenderer> ().sprite = PlayManager.Instance.GetCardSprite (item.GetComponent<Card> ().Index);
			nIndex++;
		}

		nIndex = 0;
		foreach (GameObject item in PlayManager.Instance.user.slotOne.cards) {
			GameObject objCard;
			objCard = objOne.transform.Find ("card" + (nIndex + 1)).gameObject;
			objCard.SetActive (true);
			objCard.GetComponent<SpriteRenderer> ().sprite = PlayManager.Instance.GetCardSprite (item.GetComponent<Card> ().Index);
			nIndex++;
		}
	}

	void HideAllChild()
	{
		foreach (Transform child in objTwenty.transform) {
			child.gameObject.SetActive (false);
		}
		foreach (Transform child in objTen.transform) {
			child.gameObject.SetActive (false);
		}
		foreach (Transform child in objFive.transform) {
			child.gameObject.SetActive (false);
		}
		foreach (Transform child in objOne.transform) {
			child.gameObject.SetActive (false);
		}
	}
}
