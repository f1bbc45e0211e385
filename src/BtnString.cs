/*
 * Same grow-while-pressed button as BtnNotice, except that a completed click calls the parent
 * object's method named by strMessage, with no argument, through SendMessage.
 */
using UnityEngine;

public class BtnString : MonoBehaviour
{
	#region Variables  
	//Zoom Variables		
	Vector3 scaleOrigin;
	Vector3 scaleZoom;

	/// <summary>
	/// With default options, SendMessage reports an error if no component on the parent has a
	/// method of this name.
	/// </summary>
	public string strMessage;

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
		transform.parent.gameObject.SendMessage(strMessage);
	}
}
#endregion
