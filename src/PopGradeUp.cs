/*
 * Grade-up popup showing big sprites and names for grade minus one as before and the grade as
 * after. The grade is clamped to at least 1 so the before index is never negative: grade 0 shows 0
 * and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopGradeUp : BasePopMain {

    public SpriteRenderer sprBefore;
    public SpriteRenderer sprAfter;
    public GameObject txtBefore;
    public GameObject txtAfter;

    public override void InitEnable() {
        int _grade = DataManager.Instance.GetGradeByLevel(DataManager.miUserLevel);
        //1등급부터 시작할 경우(시작하기로 DataManager.miUserLevel = 0이 되어있을 때)
        if(_grade < 1) _grade = 1;
        sprBefore.sprite = MainManager.Instance.GetSpriteBig(_grade-1);
        sprAfter.sprite = MainManager.Instance.GetSpriteBig(_grade);

        txtBefore.GetComponent<Text>().text = GameText.grades[_grade-1];
        txtAfter.GetComponent<Text>().text = GameText.grades[_grade];
    }
}
