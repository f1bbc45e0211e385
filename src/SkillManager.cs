using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// 기술(아이템) 화면: 가진 개수를 보여주고, 동영상을 보면 기술을 얻는다.
public class SkillManager : MonoBehaviour {

    public static SkillManager Instance = null;

    /// <summary>
    /// One text per item, in the order of items below.
    /// </summary>
    public Text[] txtCounts;

    private static readonly enumItem[] items = {
        enumItem.gwang, enumItem.hongdan, enumItem.chungdan, enumItem.chodan, enumItem.godori, enumItem.pi, enumItem.milgi
    };

    void Awake() {
        Instance = this;
    }

    void Start() {
        RefreshScene();
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
            BtnExit();
    }

    public void RefreshScene() {
        for (int i = 0; i < items.Length; i++)
            txtCounts[i].text = DataManager.Instance.GetItemCount(items[i]) + "개";
    }

    // 버튼: 기술 얻기 (_item은 enumItem 값). 보상은 DataManager.GiveReward가 준다.
    public void BtnEarnItem(int _item) {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        DataManager.rewardType = (enumItem)_item;

        if (ADInfo.Instance.IsReadyVideo())
            ADInfo.Instance.ShowVideo();
        else
            UNative.Instance.ShowToastShort("죄송합니다. 동영상 광고가 준비되지 않았습니다. 인터넷 연결을 확인하세요.");
    }

    // 버튼: 나가기
    public void BtnExit() {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        SceneManager.LoadScene("Main");
    }
}
