/*
 * Press-feedback button that grows to 110% while held. On a completed click it sends actionType to
 * the parent's ButtonAction method through SendMessage.
 */
using UnityEngine;

public class BtnNotice : MonoBehaviour
{
	#region Variables  
	//Zoom Variables		
	Vector3 scaleOrigin;
	Vector3 scaleZoom;

	public enumNoticeAction actionType;
	#endregion

	#region Functions  
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);
		scaleZoom = new Vector3(transform.localScale.x * 1.1f, transform.localScale.y * 1.1f);
	}

	void OnMouseDown()
	{
		this.transform.localScale = scaleZoom;
	}

	void OnMouseUp()
	{
		this.transform.localScale = scaleOrigin;
	}

	void OnMouseUpAsButton()
	{
		// This fires only when the release happens over the same collider that was pressed,
		// whereas OnMouseUp above restores the scale on any release.
		transform.parent.SendMessage("ButtonAction", actionType);
	}
}
#endregion
