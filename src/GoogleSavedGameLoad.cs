/*
 * Shows two summaries of the player's record side by side and lets the user load, save or close.
 * One summary is built from the DataManager.Instance.pData object and ends with MyGoogle's
 * last-saved time; the other is built from DataManager's static fields. Awake keeps the panel
 * alive across scene loads. Start fills both labels, and Unity runs Start only once per object, so
 * hiding and re-showing the panel does not refresh the text. Each button plays the click effect
 * and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleSavedGameLoad : MonoBehaviour
{
    public Text txtRecordServer;
    public Text txtRecordLocal;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        SetTextServer();
        SetTextLocal();
    }

    void SetTextServer()
    {
        // userLevel indexes both D.LEVEL_SHOW and GameText.arrayName, so it must be a valid index
        // into both arrays.
        txtRecordServer.text = string.Format("총 {0}회\n{1}\n{2}번째 {3}\n{4}승{5}무{6}패\n{7}",
            DataManager.Instance.pData.countRestart,
            U.GetStringNumber(DataManager.Instance.pData.userWealth),
            D.LEVEL_SHOW[DataManager.Instance.pData.userLevel],
            GameText.arrayName[DataManager.Instance.pData.userLevel],
            DataManager.Instance.pData.winCount,
            DataManager.Instance.pData.drawCount,
            DataManager.Instance.pData.loseCount,
            MyGoogle.Instance.GetLastSavedDateTimeString());
    }

    void SetTextLocal()
    {
        // Uses the same line layout as the pData summary, minus the trailing saved-time line.
        txtRecordLocal.text = string.Format("총 {0}회\n{1}\n{2}번째 {3}\n{4}승{5}무{6}패",
            DataManager.miRestartCount,
            U.GetStringNumber(DataManager.mlUserWealth),
            D.LEVEL_SHOW[DataManager.miUserLevel],
            GameText.arrayName[DataManager.miUserLevel],
            DataManager.miWinCount,
            DataManager.miDrawCount,
            DataManager.miLoseCount);
    }

    public void BtnClose()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        gameObject.SetActive(false);
    }

    public void ButtonLoad()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        // The saved data replaces the current data before the panel hides.
        DataManager.Instance.ReplaceDataBySavedGames();
        gameObject.SetActive(false);
    }

    public void ButtonSave()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        MyGoogle.Instance.ConfirmSave();
        gameObject.SetActive(false);
    }
}
