/*
 * Works like BasePop, with the same 70% spring-in on activation and button sound on close, and
 * also locks the main screen's scrolling. OnEnable calls ScrollDisable, and each button choice
 * calls ScrollEnable after hiding the popup. With no MainManager instance, the null-conditional
 * calls leave scrolling alone.
 */
using UnityEngine;

public class BasePopMain : MonoBehaviour
{

    public ClickEvent eventLeft;
    public ClickEvent eventRight;

    [HideInInspector]
    public Vector3 scaleOrigin;
    [HideInInspector]
    public Vector3 scaleSmall;

    private void Awake()
    {
        Init();
    }

    public virtual void Init()
    {
        scaleOrigin = this.gameObject.transform.localScale;
        scaleSmall = this.gameObject.transform.localScale * 0.7f;
    }

    public virtual void InitEnable()
    {
    }

    private void OnEnable()
    {
        InitEnable();

        SoundManager.Instance.PlayEffect(enumEffect.popup);
        this.gameObject.transform.localScale = scaleSmall;

        LeanTween.scale(this.gameObject, scaleOrigin, 1f).setEase(LeanTweenType.easeOutElastic);

        // Scrolling is locked only after the pop-in tween has started, so the two never wait on
        // each other.
        MainManager.Instance?.ScrollDisable();
    }

    // 팝업에서 공통적으로 사용하는것 들이니까...
    public virtual void SelectLeft()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        // 팝업 화면 끄기...
        this.gameObject.SetActive(false);
        // This runs after SetActive(false) on this object; the call goes to another object, so it
        // still takes effect.
        MainManager.Instance?.ScrollEnable();
    }

    public virtual void SelectRight()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        // 팝업 화면 끄기...
        this.gameObject.SetActive(false);
        MainManager.Instance?.ScrollEnable();
    }
}
