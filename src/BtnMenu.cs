/*
 * Menu button that shrinks to 90% while pressed. On a completed click it plays a sound and sends
 * ButtonAction with its menuType to its parent. When needToUpdateChild is set, it refreshes which
 * child is visible from DataManager settings at wake and after each click.
 */
using UnityEngine;

public class BtnMenu : MonoBehaviour {

    public GameObject[] childs;
    public enumMenu menuType;

    private Vector3 scaleOrigin, scaleZoom;
    /// <summary>
    /// The refresh after a click runs after the synchronous SendMessage, so it shows any setting
    /// the parent's handler has just changed.
    /// </summary>
    public bool needToUpdateChild;
    
    void Awake () {
        scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);	
        scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f);	
        if(needToUpdateChild)
            UpdateChild();
    }	
	
	void OnMouseDown() {
		transform.localScale = scaleZoom;
	}
	
	void OnMouseUp() {
		transform.localScale = scaleOrigin;
	}
    

    void OnMouseUpAsButton() {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        transform.parent.SendMessage("ButtonAction", menuType);
        if(needToUpdateChild)
            UpdateChild();
    }

    /// <summary>
    /// Sound shows childs[0] when off and childs[1] when on. Speed and Background show only the
    /// child whose index equals the stored value: with three children and miSpeed 2, only childs[2]
    /// is active, and a value outside the array hides them all. Other menu types change nothing.
    /// </summary>
    private void UpdateChild() {
        int _iCount = 0;
        switch (menuType) {
            case enumMenu.Sound:
                if (DataManager.mbSound) {
                    childs[0].SetActive(false);
                    childs[1].SetActive(true);
                } else {
                    childs[0].SetActive(true);
                    childs[1].SetActive(false);
                }
                break;
            case enumMenu.Speed:
                _iCount = childs.Length;
                for (int i = 0; i < _iCount; i++) {
                    if (i == DataManager.miSpeed) {
                        childs[i].SetActive(true);
                    } else {
                        childs[i].SetActive(false);
                    }
                }
                break;
            case enumMenu.Background:
                _iCount = childs.Length;
                for (int i = 0; i < _iCount; i++) {
                    if (i == DataManager.miBackground) {
                        childs[i].SetActive(true);
                    } else {
                        childs[i].SetActive(false);
                    }
                }
                break;
        }
    }
}
