/*
 * Confirmation panel for saving, showing two total play times. One is MyGoogle's preformatted
 * string; the other is computed from DataManager's minute count. Ok confirms the save through
 * MyGoogle, and both buttons hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleSavedGameSave : MonoBehaviour
{
    public Text txtPlayTime;
    public Text txtPlayTimeLocal;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        SetText();
    }

    void SetText()
    {
        txtPlayTime.text = string.Format("총 놀이 시간 {0}", MyGoogle.Instance.strPlayTime);
        // Splits total minutes into hours by dividing by 60 and keeps the remainder as minutes;
        // with integer minutes, 135 gives "2시간 15분".
        txtPlayTimeLocal.text = string.Format("총 놀이 시간 {0}", string.Format("{0}시간 {1}분", DataManager.Instance.GetTotalPlayMinutes() / 60, DataManager.Instance.GetTotalPlayMinutes() % 60));
    }

    public void BtnCancel()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        gameObject.SetActive(false);
    }

    public void BtnOk()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        MyGoogle.Instance.ConfirmSave();
        gameObject.SetActive(false);
    }
}
