/*
 * Popup whose confirm restarts the full game and reloads the active scene. Its text, set once at
 * Awake, shows miRestartCount plus 2, so a count of 1 shows 3.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopKing : BasePopMain {

    public Text txtExplain;

    void Awake(){
        Init();
        SetText();
    }

    public override void SelectLeft() {
        base.SelectLeft();
        DataManager.Instance.RestartFullGame();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void SetText() {
        txtExplain.text = string.Format(GameText.strKing, DataManager.miRestartCount + 2);
    }
}
