/*
 * Pops a panel open and closed with a scale animation. Each time the object is enabled it plays a
 * sound, squashes objPanel to zero height and grows it back over TIME_SCALE seconds, then
 * activates every child. SelectLeft and SelectRight play a button sound. When hideOnClick is set,
 * they hide the non-panel children, shrink the panel again and deactivate the object once that
 * tween ends.
 */
using UnityEngine;

public class AbPopup : MonoBehaviour {
    public GameObject objPanel;
    public bool hideOnClick = true;
    public ClickEvent eventLeft;
    public ClickEvent eventRight;

    private Vector3 scaleOrigin;
    private Vector3 scaleSmall;
    private float TIME_SCALE = 0.5f;

    public void SelectLeft() {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        ProcessDisable();
    }

    public void SelectRight() {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        ProcessDisable();
    }

    void Awake() {
        // Captured once; every later enable grows the panel back to this scale.
        this.scaleOrigin = objPanel.transform.localScale;
        // y is 0 so the panel starts squashed vertically.
        this.scaleSmall = new Vector3(this.scaleOrigin.x, 0, this.scaleOrigin.z);
    }

    void OnEnable() {
        SoundManager.Instance.PlayEffect(enumEffect.popup);
        objPanel.transform.localScale = scaleSmall;
        LeanTween.scale(objPanel, scaleOrigin, TIME_SCALE).setEase(LeanTweenType.easeInExpo).setOnComplete(ShowChild);
    }

    void ProcessDisable() {
        // With hideOnClick false a click only plays the sound and the popup stays open.
        if (hideOnClick) {
            HideChild();
            LeanTween.scale(objPanel, scaleSmall, TIME_SCALE).setEase(LeanTweenType.easeInExpo).setOnComplete(MakeDisable);
        }
    }

    void ShowChild() {
        // This includes objPanel itself. HideChild skips the panel so it stays visible while it
        // shrinks.
        foreach (Transform child in transform) {
            child.gameObject.SetActive(true);
        }
    }

    void HideChild() {
        foreach (Transform child in transform) {
            if (child.gameObject != this.objPanel) {
                child.gameObject.SetActive(false);
            }
        }
    }

    void MakeDisable() {
        this.gameObject.SetActive(false);
    }
}
