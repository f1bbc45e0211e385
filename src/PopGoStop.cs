/*
 * Shows the go-or-stop choice with the user's go count and winnings so far, and forwards the left
 * or right choice as the popup's event. SetAlphaColor dims the sprites and the amount texts, and
 * SetDefaultColor restores them. Each opening resets everything to fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopGoStop : BasePop
{
    public GameObject[] titles;
    public Text txtMoney;
    public Text txtMoneyKor;
    public SpriteRenderer[] sprAlpha;

    override public void InitEnable()
    {
        SetInfo();
        SetDefaultColor();
    }

    void SetInfo()
    {
        foreach(GameObject _go in titles)
        {
            _go.SetActive(false);
        }

        // goCount indexes titles directly, so titles needs an entry for every go count that can be
        // reached.
        titles[PlayManager.Instance.user.goCount].SetActive(true);
        txtMoney.text = S.GetNumberString(PlayManager.Instance.user.totalWinMoney);
        txtMoneyKor.text = U.GetStringNumber(PlayManager.Instance.user.totalWinMoney);
    }

    override public void SelectLeft()
    {
        base.SelectLeft();
        PopupManager.Instance.SetEvent(eventLeft);
    }

    override public void SelectRight()
    {
        base.SelectRight();
        PopupManager.Instance.SetEvent(eventRight);
    }

    public void SetAlphaColor()
    {
        for(int n = 0; n < sprAlpha.Length; n++)
        {
            // Color is a struct, so each value is copied, changed and written back for the
            // renderer to pick it up.
            Color _c = sprAlpha[n].color;
            _c.a = 0.3f; // 투명
            sprAlpha[n].color = _c;
        }

        // The two money texts are dimmed to the same 0.3 alpha as the sprites.
        Color _c1 = txtMoney.color;
        Color _c2 = txtMoneyKor.color;
        _c1.a = 0.3f;
        txtMoney.color = _c1;
        _c2.a = 0.3f;
        txtMoneyKor.color = _c2;
    }

    public void SetDefaultColor()
    {
        for (int n = 0; n < sprAlpha.Length; n++)
        {
            Color _c = sprAlpha[n].color;
            _c.a = 1f; // 불투명
            sprAlpha[n].color = _c;
        }

        Color _c1 = txtMoney.color;
        Color _c2 = txtMoneyKor.color;
        _c1.a = 1f; // 불투명
        txtMoney.color = _c1;
        _c2.a = 1f; // 불투명
        txtMoneyKor.color = _c2;
    }
}
