/*
 * Special-stage popup. On enable it fills the title, character and texts from tables indexed by
 * the current special index, and fills the record line by the special kind of the level at
 * curPlayLevel. Confirming loads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopSpecial : BasePopMain {

    public Sprite[] titles;
    public SpriteRenderer sprTitle;
    public SpriteRenderer sprChar;
    public Text txtName;
    public Text txtStageMoney;
    public Text txtWealth;
    public Text txtMission;
    public Text txtMissionDetail;
    public Text lblRecord;
    public Text txtRecord;

    public override void SelectLeft() {
        base.SelectLeft();
        
        SceneManager.LoadScene("Game");
    }

    public override void InitEnable() {
        int _idx = DataManager.Instance.GetCurrentSpecialIndex();
    
        sprTitle.sprite = titles[_idx];
        sprChar.sprite = MainManager.Instance.GetSpriteEventEnable(_idx);
        
        txtName.text =  GameText.specialName[_idx];
        txtStageMoney.text = S.GetNumberString(DataManager.mlStageMoney);
        txtWealth.text = GameText.specialWealth[_idx];
        txtMission.text = GameText.specialMission[_idx];
        txtMissionDetail.text = GameText.specialMissionDetail[_idx];
        lblRecord.text = GameText.specialLabel[_idx];

        // Spirit stages show wins and losses. Barbarian and stupid show games left out of 3, so 1
        // win and 1 loss leaves 1. Other kinds keep whatever text the field already had.
        switch(DataManager.arrayChar[DataManager.curPlayLevel]) {
            case enumSpecial.spirit:
                txtRecord.text =  DataManager.countSpecialWin + "승 " + DataManager.countSpecialLose + "패" ;
                break;
            case enumSpecial.barbarian:
            case enumSpecial.stupid:
                txtRecord.text = (3 - DataManager.countSpecialWin - DataManager.countSpecialLose) + "판";
                break;
        }
        
    }
}
