using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// 구름에서 돈을 찾습니다.
public class PopCloud : BasePopMain {

    /// <summary>
    /// Finds cloud-saved wealth from a leaderboard score and offers to restore it.
    /// </summary>
    public Text txtSubTitle;
    public Text txtWealth;
    public Text txtWealthSaved;
    
    // 구글에서 가져온 점수
    private long mlSavedWealth;

    public override void SelectLeft() {
        base.SelectLeft();

        // Restores only wealth, and only a score that was found; the Title scene is reloaded so the
        // new value is read.
        if (mlSavedWealth > 0) {
            DataManager.mlUserWealth = mlSavedWealth;
            DataManager.Instance.Save();
        }
        SceneManager.LoadScene("Title");

    }
    public override void SelectRight() {
        // The right button also calls base.SelectLeft, so both buttons close the popup the same
        // way.
        base.SelectLeft();
    }

    public override void InitEnable() {
        // ResetText is called back with the saved score; until then a waiting message is shown.
        mlSavedWealth = 0;
        MyGoogle.Instance.LoadUserScore(this.gameObject, "ResetText", "YOUR_LEADERBOARD_ID");

        txtSubTitle.text = "잠시 만 기다려 주시오";

        txtWealthSaved.text = "0냥";
        txtWealth.text = S.GetNumberString(DataManager.mlUserWealth);

    }

    public void ResetText(long _score) {

        // A score of 0 or below is taken as nothing saved or no connection, and SelectLeft then
        // keeps the local wealth.
        if(_score > 0) {
            mlSavedWealth = _score;
            txtSubTitle.text = "미안하외다\n재산 밖에는 되찾지 못하였소";
            txtWealthSaved.text = S.GetNumberString(_score);
        }
        else {
            txtSubTitle.text = "찾을 재산이 없거나, 연통이 닿지 않았소.";
            txtWealthSaved.text = "0냥";
        }
    }
}
