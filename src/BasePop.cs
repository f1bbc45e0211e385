/*
 * Animates a popup in each time it is activated and closes it on either button. Awake caches the
 * scene scale and a 70% copy before the first OnEnable runs. OnEnable then calls the InitEnable
 * hook, plays the popup sound, shrinks the object and springs it back to full size over one second
 * with an elastic ease. Subclasses extend Init, InitEnable, SelectLeft or SelectRight and call the
 * base version.
 */
using UnityEngine;

public class BasePop : MonoBehaviour {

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
        // Example: a scale of (1, 1, 1) gives a start scale of (0.7, 0.7, 0.7) for the pop-in.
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

        // The tween always returns to the scale captured in Awake, not to whatever scale the
        // object had on disable.
        LeanTween.scale(this.gameObject, scaleOrigin, 1f).setEase(LeanTweenType.easeOutElastic);
	}

    // 팝업에서 공통적으로 사용하는것 들이니까...
    public virtual void SelectLeft()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        // 팝업 화면 끄기...
        this.gameObject.SetActive(false);
    }

    public virtual void SelectRight()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        // 팝업 화면 끄기...
        this.gameObject.SetActive(false);
    }
}
