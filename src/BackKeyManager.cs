/*
 * Polls input each frame: Escape slides the menu in or out unless a result panel is open, Home
 * saves progress then exits, and a released left click on a Card-tagged collider notifies that
 * card.
 */
using UnityEngine;

public class BackKeyManager : MonoBehaviour {

	public GameObject objSlideMenu;
	public GameObject objResult;
    public GameObject objResultSpecial;

	SlideMenu scriptMenu;
	
	// Use this for initialization
	void Start () {
		scriptMenu = objSlideMenu.GetComponent<SlideMenu>();
	}
		
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape does nothing while either result panel is visible.
			if(objResult.activeSelf || objResultSpecial.activeSelf)
				return;
			if(scriptMenu.isInside)
				scriptMenu.MoveToOutside();
			else
				scriptMenu.MoveToInside();
			
		}
		else if(Input.GetKeyDown(KeyCode.Home)){
			//게임 진행 상태 저장
			DataManager.Instance.Save();
			ADInfo.Instance.FastExit(); 		//광고출력 후 종료
		}
        //에디터용 입력
        InputForEditor();
	}

    private void InputForEditor() {
        if(Input.GetMouseButtonUp(0)) {
            Vector3 _vec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction turns the raycast into a point test for the collider under the
            // cursor.
            RaycastHit2D _hit = Physics2D.Raycast(_vec, Vector2.zero);
            if(_hit.collider == null || !_hit.collider.CompareTag("Card")) return;
            else _hit.transform.gameObject.SendMessage("CardSelected");
        }

    }
}
