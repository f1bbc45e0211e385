/*
 * Popup that fills two sets of grade, level and wealth labels whenever InitEnable runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopSavedGame : BasePopMain
{
    public Text txtGrade;
    public Text txtLevel;
    public Text txtWealth;

    public Text txtGradeSaved;
    public Text txtLevelSaved;
    public Text txtWealthSaved;

    public override void SelectLeft()
    {
        base.SelectLeft();
    }

    public override void InitEnable()
    {
        // Derives the grade from the level through GetGradeByLevel, and the result must index
        // GameText.grades.
        txtGradeSaved.text = "계급 : " + GameText.grades[DataManager.Instance.GetGradeByLevel(DataManager.miUserLevel)];
        txtLevelSaved.text = "레벨 : " + DataManager.miUserLevel;
        txtWealthSaved.text = "재산 : " + DataManager.mlUserWealth;

        // The unsuffixed set uses a fixed grade index 0 and shows the best wealth instead of the
        // current wealth.
        txtGrade.text = "계급 : " + GameText.grades[0];
        txtLevel.text = "레벨 : " + DataManager.miUserLevel;
        txtWealth.text = "재산 : " + DataManager.mlUserBestWealth;
    }
}
