/*
 * Popup showing the LEVEL_SHOW number for curPlayLevel. Confirming closes it and calls
 * MainManager.SnapToCurrent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopNotMulti : BasePopMain {

    public GameObject txtLevel;

    public override void InitEnable() {
        SetInfo();
    }

    public void SetInfo() {
        txtLevel.GetComponent<Text>().text = "[레벨 " + D.LEVEL_SHOW[DataManager.curPlayLevel] + "]";
    }

    public override void SelectLeft() {
        base.SelectLeft();

        MainManager.Instance.SnapToCurrent();
    }
}
