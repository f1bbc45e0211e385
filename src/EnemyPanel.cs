/*
 * Shows the opponent's captured cards, level and money on a panel that slides in from the left.
 * MoveToInside rebuilds the four card groups from PlayManager.Instance.enemy and refreshes the
 * text, then sets the target. Update eases the panel toward the current target every frame. The
 * Back action only changes the target back to the hidden spot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class EnemyPanel : MonoBehaviour 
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
    /// Per-frame Lerp fraction. Each Update covers 20% of the remaining gap, so 10 units shrink to
    /// 8, then 6.4, then 5.12, approaching the target without an exact landing.
    /// </summary>
    float mfSpeed = 0.2f;

	void Awake()
	{
		posIn = new Vector3(0, 0, -5);
		posOut = new Vector3(-10, 0, -5);
		// The panel starts out targeting the hidden spot, so Update drags it there from wherever
		// the scene placed it.
		target = posOut;

		SetTextValue ();
	}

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
		// Cards and text are filled before the target changes, so the panel arrives already drawn.
		DrawCards ();
		SetTextValue ();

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
		StringBuilder sb = new StringBuilder ();
		// The name label shows the AI level followed by a closing parenthesis.
		sb.Append (DataManager.miAILevel + ")"); 
		txtName.GetComponent<Text> ().text = sb.ToString ();
        txtMoney.GetComponent<Text>().text = S.Number2Hangle(DataManager.mlAIMoney);
    }

	void DrawCards()
	{
        // Every group is hidden first, so cards from an earlier showing do not remain when a slot
        // now holds fewer.
        HideAllChild();

		int nIndex = 0;

		//20점....
		foreach (GameObject item in PlayManager.Instance.enemy.slotTwenty.cards) {
			GameObject objCard;
			// The n-th card of a slot goes to the child named card{n}, counting from 1. Each group
			// needs as many such children as the slot can hold, or Find returns null.
			objCard = objTwenty.transform.Find ("card" + (nIndex + 1)).gameObject;
			objCard.SetActive (true);
			objCard.GetComponent<SpriteRenderer> ().sprite = PlayManager.Instance.GetCardSprite (item.GetComponent<Card> ().Index);
			nIndex++;
		}

		nIndex = 0;
		// Each group restarts numbering at card1.
		foreach (GameObject item in PlayManager.Instance.enemy.slotTen.cards) {
			GameObject objCard;
			objCard = objTen.transform.Find ("card" + (nIndex + 1)).gameObject;
			objCard.SetActive (true);
			objCard.GetComponent<SpriteRenderer> ().sprite = PlayManager.Instance.GetCardSprite (item.GetComponent<Card> ().Index);
			nIndex++;
		}

		nIndex = 0;
		foreach (GameObject item in PlayManager.Instance.enemy.slotFive.cards) {
			GameObject objCard;
			objCard = objFive.transform.Find ("card" + (nIndex + 1)).gameObject;
			objCard.SetActive (true);
			objCard.GetComponent<SpriteRenderer> ().sprite = PlayManager.Instance.GetCardSprite (item.GetComponent<Card> ().Index);
			nIndex++;
		}

		nIndex = 0;
		foreach (GameObject item in PlayManager.Instance.enemy.slotOne.cards) {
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
