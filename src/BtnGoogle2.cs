/*
 * Sign-in toggle button that grows by 10% while pressed. A completed click either logs out and
 * switches the on/off children and texts at once, or starts a login request, passing this object
 * and the CallbackLogin name.
 */
using UnityEngine;

public class BtnGoogle2 : MonoBehaviour {

	public GameObject txtGoogleLogin;
	public GameObject txtGoogleLogout;
	
	private Vector3 scaleOrigin, scaleZoom;
	// Use this for initialization
	void Awake () {
		scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);	
		scaleZoom = new Vector3(transform.localScale.x * 1.1f, transform.localScale.y * 1.1f);	
	}
	
	void OnMouseDown(){
		transform.localScale = scaleZoom;
	}
	
	void OnMouseUp(){
		transform.localScale = scaleOrigin;
	}
	
	void OnMouseUpAsButton(){
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        //이미 연결되어 있을 때 : 연결 끊기
        if (MyGoogle.Instance.CompleteAuth()){
			MyGoogle.Instance.LogOut();
			CallbackLogout();
		}
		else{
            UNative.Instance.ShowToastShort("구글+에 로그인하면 게임데이터를\n안전하게 보존할 수 있습니다.");
            MyGoogle.Instance.StartLoginCallback(gameObject, "CallbackLogin");
		}
	}
	
	public void CallbackLogin(){
		transform.Find("on").gameObject.SetActive(true);
		transform.Find("off").gameObject.SetActive(false);

		txtGoogleLogin.SetActive(false);
		txtGoogleLogout.SetActive(true);
	}
	
	/// <summary>
	/// Mirrors CallbackLogin. Both need children named on and off: Transform.Find returns null if
	/// either is missing, and the call would then throw.
	/// </summary>
	public void CallbackLogout(){
		transform.Find("on").gameObject.SetActive(false);
		transform.Find("off").gameObject.SetActive(true);
		
		txtGoogleLogin.SetActive(true);
		txtGoogleLogout.SetActive(false);		
	}
}
