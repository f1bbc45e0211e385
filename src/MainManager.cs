/*
 * Builds the level map and lets the player drag it up and down. Start loads the data, applies
 * revivals, places one icon per level in a zigzag, and finds the level now in play from the stored
 * states. It then centres the map on that level, starts or stops the music, and shows any popup
 * left by the last game. Popups call ScrollDisable and ScrollEnable to lock dragging. The mouse
 * handlers move trMap vertically, and SetMapY always clamps it to the span of the icons.
 */
using UnityEngine;

// 메인화면(레벨 지도)을 관리합니다
public class MainManager : MonoBehaviour {

    /// <summary>
    /// Awake sets this with no duplicate check, so the latest map scene's instance is the one that
    /// icons and popups reach.
    /// </summary>
    public static MainManager Instance = null;

    // 레벨 아이콘 프리팹(Level)과 아이콘들을 담는 지도. 지도는 위아래로 끌어서 움직인다.
    public GameObject pfLevel;
    public Transform trMap;

    public PopStart popStart;
    public GameObject popNotMulti;
    public GameObject popSpecial;
    public GameObject popKing;
    public GameObject popGradeUp;
    public GameObject popReview;
    public GameObject popWelcome;

    // 일반 캐릭터(D.LEVEL_SHOW - 1), 특수 캐릭터(enumSpecial, none까지), 등급별 큰 그림
    public Sprite[] sprEnable;
    public Sprite[] sprEventEnable;
    public Sprite[] sprBig;

    // 지그재그로 한 줄에 세 개씩, 아래에서 위로
    const int COUNT_ROW = 3;
    const float GAP_X = 1.6f;
    const float GAP_Y = 1.8f;
    const float START_Y = -3f;

    private bool mbScroll = true;
    private Vector3 posDragStart;
    private Vector3 posMapStart;

    void Awake() {
        Instance = this;
    }

    void Start() {
        DataManager.Instance.Load();
        // 지도를 열 때마다 날짜가 지난 부활을 반영한다.
        DataManager.Instance.CheckRevival();

        for (int i = 0; i < D.COUNT_LEVEL; i++) {
            GameObject _level = Instantiate(pfLevel, Vector3.zero, Quaternion.identity);
            _level.name = "Level" + i;
            // The icon is created at the origin and then parented, so the next line's
            // localPosition puts it relative to the map and it moves with every drag.
            _level.transform.parent = trMap;
            _level.transform.localPosition = GetLevelPosition(i);
            _level.GetComponent<Level>().SetProperties(i, DataManager.arrayState[i]);
            // 진행 중인 레벨은 저장되지 않으므로 상태에서 되찾는다.
            if (DataManager.arrayState[i] == enumState.play)
                DataManager.curPlayLevel = i;
        }

        // Only a curPlayLevel above 0 wins here. Otherwise the map centres on miUserLevel.
        SnapTo(DataManager.curPlayLevel > 0 ? DataManager.curPlayLevel : DataManager.miUserLevel);
        StartBGM();
        ShowMainPop();
    }

    /// <summary>
    /// Odd rows run right to left, so the path turns at each row's end. Example: index 2 is row 0,
    /// col 2, giving (1.6, -3). Index 3 is row 1, col 0, reversed to 2, giving (1.6, -1.2),
    /// straight above it. Index 4 stays at col 1, giving (0, -1.2).
    /// </summary>
    private Vector3 GetLevelPosition(int _idx) {
        int _row = _idx / COUNT_ROW;
        int _col = _idx % COUNT_ROW;
        if (_row % 2 == 1)
            _col = COUNT_ROW - 1 - _col;
        return new Vector3((_col - 1) * GAP_X, START_Y + _row * GAP_Y, 0f);
    }

    public void StartBGM() {
        if (DataManager.mbBGM)
            BgmManager.Instance.PlayBGM();
        else
            BgmManager.Instance.StopBGM();
    }

    // 게임에서 돌아왔을 때 알릴 것을 띄우고 지운다. 왕 등극 알림은 다시 시작할 때까지 남는다.
    private void ShowMainPop() {
        switch (DataManager.mainPopType) {
            case enumMainPopType.king:
                // The flag is saved at once so the king popup also appears on later visits and
                // after the app restarts.
                DataManager.mbViewKingPop = true;
                DataManager.Instance.Save();
                break;
            case enumMainPopType.upgrade:
                popGradeUp.SetActive(true);
                break;
            case enumMainPopType.review:
                if (!DataManager.mbReviewed)
                    popReview.SetActive(true);
                break;
            case enumMainPopType.bankrupt:
                // 파산: 개평을 받고 다시 시작
                DataManager.Instance.ResetUser();
                popWelcome.SetActive(true);
                break;
        }
        // The type is cleared after the switch so a later return to this scene does not repeat the
        // popup. The king popup relies on the saved flag instead.
        DataManager.mainPopType = enumMainPopType.none;
        if (DataManager.mbViewKingPop)
            popKing.SetActive(true);
    }

    public void ShowStartPop(int _idx) {
        popStart.SetInfo(_idx);
        popStart.gameObject.SetActive(true);
    }

    public void ShowNotMulti() {
        popNotMulti.SetActive(true);
    }

    public void ShowStartSpecial() {
        popSpecial.SetActive(true);
    }

    public Sprite GetSpriteEnable(int _idx) {
        return sprEnable[_idx];
    }

    public Sprite GetSpriteEventEnable(int _idx) {
        return sprEventEnable[_idx];
    }

    public Sprite GetSpriteBig(int _idx) {
        return sprBig[_idx];
    }

    // 팝업이 떠 있는 동안은 지도를 끌 수 없다.
    public void ScrollDisable() {
        mbScroll = false;
    }

    public void ScrollEnable() {
        mbScroll = true;
    }

    // 지도 뒤의 충돌체를 끌면 지도가 위아래로 움직인다.
    void OnMouseDown() {
        // The pointer and map positions are recorded even while scrolling is locked. Each drag
        // step then offsets from these starting points rather than adding up small moves.
        posDragStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        posMapStart = trMap.localPosition;
    }

    void OnMouseDrag() {
        if (!mbScroll)
            return;
        Vector3 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Only the vertical world distance moves the map. Horizontal motion is ignored.
        SetMapY(posMapStart.y + _pos.y - posDragStart.y);
    }

    public void SnapToCurrent() {
        // Unlike Start, this uses curPlayLevel even when it is 0.
        SnapTo(DataManager.curPlayLevel);
    }

    private void SnapTo(int _idx) {
        // Negating the icon's y brings that icon to the map parent's origin. For example, level 0
        // at y -3 gives a map y of 3.
        SetMapY(-GetLevelPosition(_idx).y);
    }

    private void SetMapY(float _y) {
        // The lowest map y centres the last level, and the highest, -START_Y = 3, centres level 0.
        // With a single row both limits are 3.
        float _top = -GetLevelPosition(D.COUNT_LEVEL - 1).y;
        Vector3 _pos = trMap.localPosition;
        trMap.localPosition = new Vector3(_pos.x, Mathf.Clamp(_y, _top, -START_Y), _pos.z);
    }
}
