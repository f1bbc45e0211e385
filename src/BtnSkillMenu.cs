/*
 * Skill menu button that shrinks to 90% while pressed. A completed click plays a sound, then opens
 * the skill popup if DataManager reports an available item, or otherwise shows a short toast on
 * how to get skills.
 */
using UnityEngine;
public class BtnSkillMenu: MonoBehaviour {

	private Vector3 scaleOrigin, scaleZoom;
	// Use this for initialization
	void Awake () {
		scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);	
		scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f);	
	}
	
	void OnMouseDown(){
		transform.localScale = scaleZoom;
	}
	
	void OnMouseUp(){
		transform.localScale = scaleOrigin;
	}
	
	void OnMouseUpAsButton(){
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        //선물이 있는지 검사
        if (DataManager.Instance.CheckItemAvailable()){
			PopupManager.Instance.ShowSkillPopup();
		}
		else{
            UNative.Instance.ShowToastShort("사용할 수 있는 기술이 없구려~\n기술획득에서 기술을 얻으실 수 있소이다");
		}

	}

}
