/*
 * Main-screen level icon. SetProperties gives it an index and a state, picks its sprite and turns
 * on the overlay child for that state. A tap without a drag then acts by state: a playing level
 * reopens its popup, and an open or reborn level starts unless CheckExistPlayStage reports a
 * stage, in which case the not-multi popup is shown instead. A special level first cycles through
 * icons before its popup appears.
 */
using UnityEngine;
using System.Collections;

// 메인화면의 레벨 아이콘입니다
public class Level : MonoBehaviour {

    public enumType type;
    public GameObject[] childs;

    private int idx;
    private enumState stat;

    private bool bDragged;
    private Vector3 startPos;
    private float DRAG_SENSITIVE;

    private SpriteRenderer srChar;
    private Vector3 scaleOrigin, scaleZoom;

    void Awake () {
        Init ();
    }

    void Init() {
        scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y); 
        scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f); 

        srChar = childs[0].GetComponent<SpriteRenderer>();

        bDragged = false;
        startPos = Vector3.zero;
        DRAG_SENSITIVE = 30.0f;
    }

    void OnMouseDown() {
        transform.localScale = scaleZoom;
        startPos = Input.mousePosition;
        bDragged = false;
    }

    void OnMouseUp() {
        transform.localScale = scaleOrigin;
        bDragged = false;
    }

    /// <summary>
    /// Once the pointer is more than 30 pixels from the press point the flag stays set for the rest
    /// of the press, so moving back still cancels the tap.
    /// </summary>
    void OnMouseDrag() {
        if(Mathf.Abs(Vector3.Distance(Input.mousePosition, startPos)) > DRAG_SENSITIVE)
            bDragged = true;
    }

    void OnMouseUpAsButton() {
        if(bDragged) {
            bDragged = false;
            return;
        }

        SoundManager.Instance.PlayEffect(enumEffect.btn);
        CheckStateAndAction();
        bDragged = false;
    }

    private void CheckStateAndAction() {
        // Only play, open and reborn react: close breaks at once, and win, lose and expire have no
        // case.
        switch(stat) {
            case enumState.close:
                break;
            case enumState.play:
                if(type == enumType.special) {
                    // Set here because the special popup reads its record from
                    // DataManager.arrayChar at curPlayLevel.
                    DataManager.curPlayLevel = idx;
                    ShowSpecialPop();
                }
                else {
                    MainManager.Instance.ShowStartPop(idx);
                }
                break;
            case enumState.open:
            case enumState.reborn:
                if(!DataManager.Instance.CheckExistPlayStage(idx)) {
                    if(type == enumType.special) 
                        StartSpecial();
                    else {
                        MainManager.Instance.ShowStartPop(idx);
                    }
                }
                else {
                    MainManager.Instance.ShowNotMulti();
                }
                break;
        }
    }

    public void SetProperties(int _idx, enumState _stat) {
        idx = _idx;
        stat = _stat;

        // The type is always taken from D.LEVEL_TYPE, replacing any inspector value.
        type = D.LEVEL_TYPE[idx];

        SetSprite();
        ChangeSprite();
    }

    private void SetSprite() {
        if(type == enumType.special) {
            // Special icons pick an event sprite by the enumSpecial stored for this index. Others
            // use D.LEVEL_SHOW minus one, so a value of 1 selects sprite 0.
            childs[0].GetComponent<SpriteRenderer>().sprite = MainManager.Instance.GetSpriteEventEnable((int)DataManager.arrayChar[idx]);
        }
        else
            childs[0].GetComponent<SpriteRenderer>().sprite = MainManager.Instance.GetSpriteEnable(D.LEVEL_SHOW[idx]-1);
    }

    private void ChangeSprite() {
        HideAllChilds();
        srChar.color = D.colorOrigin;
        // Overlay children by state: 6 for open, 5 play, 1 win, 2 lose, 3 expire, 4 reborn. Close
        // only darkens the character, and lose and expire set the material's _EffectAmount to 1.
        switch(stat) {
            case enumState.close:
                childs[0].SetActive(true);
                srChar.color = D.colorDark;
                break;
            case enumState.open:
                childs[0].SetActive(true);
                childs[6].SetActive(true);
                break;
            case enumState.play:
                childs[0].SetActive(true);
                childs[5].SetActive(true);
                break;
            case enumState.win:
                childs[0].SetActive(true);
                childs[1].SetActive(true);
                break;
            case enumState.lose:
                childs[0].SetActive(true);
                srChar.material.SetFloat("_EffectAmount", 1.0f);
                childs[2].SetActive(true);
                break;
            case enumState.expire:
                childs[0].SetActive(true);
                srChar.material.SetFloat("_EffectAmount", 1.0f);
                childs[3].SetActive(true);
                break;
            case enumState.reborn:
                childs[0].SetActive(true);
                childs[4].SetActive(true);
                break;
            default:
                break;
        }
    }

    private void HideAllChilds() {
        foreach(GameObject child in childs) {
            child.SetActive(false);
        }
    }

    private void StartSpecial() {
        // The level is prepared and marked play before the animation, so a second tap during it
        // takes the play branch and opens the popup directly.
        DataManager.Instance.InitLevelSpecial(idx);
        HideAllChilds();
        childs[0].SetActive(true);

        stat = enumState.play;

        StartCoroutine(ChangingSpecialIcon());
    }

    IEnumerator ChangingSpecialIcon() {
        // Ten frames 0.1 seconds apart cycle event sprites 0, 1, 2, 0 and so on, about one second
        // in all, before settling on the current special; the popup follows 0.3 seconds later.
        for (int i = 0; i < 10; i++) {
            childs[0].GetComponent<SpriteRenderer>().sprite = MainManager.Instance.GetSpriteEventEnable(i%3);
            yield return new WaitForSeconds(0.1f);
        }
        SetSpecialSprite();
    }

    private void SetSpecialSprite() {
        childs[0].GetComponent<SpriteRenderer>().sprite = MainManager.Instance.GetSpriteEventEnable(DataManager.Instance.GetCurrentSpecialIndex());
        Invoke("ShowSpecialPop", 0.3f);
    }

    private void ShowSpecialPop() {
        MainManager.Instance.ShowStartSpecial();
    }
}
