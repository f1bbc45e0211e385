/*
 * Drives one card in the pick-first screen. SetInfo gives it an order index and a face sprite and
 * turns it face down. A tap slides it down to the user's spot, OnlyMove sends it to the upper
 * spot, and OnlyFlip turns it face up. When a move ends, the card waits 0.2 s and then sends
 * cbMethod to cbTarget with its order index; this is how the owner learns it has arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 맞고 시작할때 패 뒤집기
public class CardForPop : MonoBehaviour {

    public GameObject cbTarget;
    public string cbMethod;
    public GameObject childFront;

    Vector3 targetPosition;

    Vector3 scaleOrigin;
    Vector3 scaleZoom;

    public bool isOpen = false;

    Vector3 openRotate;
    Vector3 closeRotate;

    bool inFlip = false;
    bool inMove = false;

    int orderIndex = 0;

    /// <summary>
    /// Fraction of the remaining gap that SmoothMove covers each frame.
    /// </summary>
    float moveSpeed = 0.3f;
    float closeAngle = 180f;
    float smoothAngle = 15f;

    /// <summary>
    /// Y targets: a tapped card drops to -1.26, and a card moved without a tap goes to 2.7.
    /// </summary>
    float posUserMoveY = -1.26f;
    float posOtherMoveY = 2.7f;

    public bool Touchable { get; set; }

    void Awake()
	{
        scaleOrigin = this.transform.localScale;
        scaleZoom = this.transform.localScale * 0.9f;
        openRotate = this.transform.eulerAngles;

        // The default target is the upper spot, so OnlyMove without a tap sends the card up.
        targetPosition = new Vector3(0f, posOtherMoveY, this.transform.localPosition.z);
	}

    // 몇번째인지, 어떤카드인지
    public void SetInfo(int _order, int _idx)
	{
        orderIndex = _order;

        childFront.GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(_idx);
        // A 180 degree turn on Y shows the back; the flip later turns it back toward the angle
        // saved in Awake.
        this.transform.Rotate(new Vector3(0f, closeAngle, 0f));
        isOpen = false;

        this.Touchable = true;
    }

    void OnMouseDown()
    {
        if(!Touchable)
        {
            return;
        }
        this.transform.localScale = scaleZoom;
    }

    void OnMouseUp()
    {
        if(!Touchable)
        {
            return;
        }
        this.transform.localScale = scaleOrigin;
        // Touch is cleared before the move starts, so a second tap cannot restart it.
        this.Touchable = false;
        targetPosition = new Vector3(0f, posUserMoveY, this.transform.localPosition.z);

		OnlyMove ();
    }

    public void MoveAfterFlip()
    {
        inMove = true;
        StartCoroutine("SmoothMove");
    }

    public void OnlyFlip()
    {
        inFlip = true;
        StartCoroutine("IEFlipWithCB");
    }

	public void OnlyMove()
	{
		inMove = true;
		StartCoroutine ("SmoothMove");
	}

	IEnumerator IEFlipWithCB()
	{
		do {
			this.transform.eulerAngles = Vector3.Slerp (this.transform.eulerAngles, openRotate, Time.deltaTime * smoothAngle);
			// The card snaps to the open angle once Y is within 5 degrees, because the Slerp step
			// alone only approaches the target.
			if (this.transform.eulerAngles.y <= 5f) {
				this.transform.eulerAngles = openRotate;
				inFlip = false;
			}
			yield return new WaitForSeconds (0f);
		} while(inFlip);
	}

	IEnumerator SmoothMove()
	{
		do {
			// Lerp by 0.3 keeps 70% of the gap each frame. For example, from 4 units away it takes
			// nine frames to get under 0.2 (4 × 0.7^9 ≈ 0.16).
			this.transform.position = Vector3.Lerp (this.transform.position, targetPosition, moveSpeed);
			// Distance is measured in x and y only.
			if (Vector2.Distance (this.transform.position, targetPosition) < 0.2f) {
				this.transform.position = targetPosition;
				inMove = false;
			}
			yield return new WaitForSeconds (0f);
		} while(inMove);

		// 콜백...
		yield return new WaitForSeconds (0.2f);
		// With no callback target, the move ends without notifying anyone.
		if(null != cbTarget)
		    cbTarget.SendMessage (cbMethod, orderIndex);
	}
}
