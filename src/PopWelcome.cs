/*
 * Welcome popup showing the user's grade name, and their wealth formatted both by
 * S.GetNumberString and by U.GetStringNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopWelcome : BasePopMain {


    public Text txtGrade;
    public Text txtWealth;

    public override void InitEnable() {
        txtGrade.text = "계급 : " + GameText.grades[DataManager.Instance.GetGradeByLevel(DataManager.miUserLevel)];
        txtWealth.text = "재산 : " + S.GetNumberString(DataManager.mlUserWealth) + "[" + U.GetStringNumber(DataManager.mlUserWealth) + "]";
    }

}
