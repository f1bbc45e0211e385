/*
 * Start popup for a normal level. SetInfo initialises the level's data only when it is open or
 * reborn, then fills the sprites and texts. Confirming sets the level's state to play, stores it
 * as curPlayLevel and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopStart : BasePopMain {

    private int idx;
    public SpriteRenderer sprChar;
    public SpriteRenderer sprMark;
    public GameObject txtLevel;
    public GameObject txtJob;
    public GameObject txtStageMoney;
    public GameObject txtWealth;
    public Sprite[] marks;

    public void SetInfo(int _idx) {
        idx = _idx;
        // A level in any other state is not reinitialised, so its current DataManager values are
        // shown as they are.
        enumState _state = DataManager.arrayState[idx];

        if(_state == enumState.open) 
            DataManager.Instance.InitLevel(idx);

        else if(_state == enumState.reborn) 
            DataManager.Instance.InitLevelReborn(idx);

        SetSprite();
    }

    public void SetSprite() {
        sprChar.sprite = MainManager.Instance.GetSpriteEnable(D.LEVEL_SHOW[idx]-1);
        sprMark.sprite = marks[DataManager.Instance.GetGradeByLevel(idx)];
        txtLevel.GetComponent<Text>().text = "레벨 " + D.LEVEL_SHOW[idx];
        txtJob.GetComponent<Text>().text = "직업 : " + GameText.arrayName[idx];
        txtStageMoney.GetComponent<Text>().text = "판돈 : 점 " + DataManager.mlStageMoney + "냥";
        txtWealth.GetComponent<Text>().text = "재산 : " + U.GetStringNumber(DataManager.mlAIMoney);
    }

    //오버라이드
    public override void SelectLeft() {
        base.SelectLeft();

        DataManager.arrayState[idx] = enumState.play;
        DataManager.curPlayLevel = idx;
        
        SceneManager.LoadScene("Game");
    }

}
