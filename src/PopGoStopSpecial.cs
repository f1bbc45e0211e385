/*
 * Special-mode go-or-stop popup that shows the win and loss record instead of money, and forwards
 * the chosen side's event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopGoStopSpecial : BasePop
{
    public GameObject[] titles;
    public Text txtMoney;

    override public void InitEnable()
    {
        SetInfo();
    }

    void SetInfo()
    {
        foreach (GameObject _go in titles)
        {
            _go.SetActive(false);
        }

        titles[PlayManager.Instance.user.goCount].SetActive(true);
        // Wins are shown one higher than stored, e.g. 2 wins and 1 loss read "3승 1패".
        txtMoney.text = (DataManager.countSpecialWin+1) +"승 "+ DataManager.countSpecialLose + "패";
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
}
