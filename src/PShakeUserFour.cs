/*
 * Four-card version of the shake popup. Init allocates the four slots that SetInfo later fills.
 * Accepting runs ShowShakeFour and sends the left event after one second through DelayAfterShake;
 * refusing sends the right event immediately.
 */
using UnityEngine;

public class PShakeUserFour : BasePop
{
    public GameObject[] cards;

    int[] shakeIndexies;

    public override void Init()
    {
        base.Init();

        shakeIndexies = new int[4];
    }

    public override void SelectLeft()
    {
        base.SelectLeft();
        EffectManager.Instance.ShowShakeFour(shakeIndexies);
        Invoke("DelayAfterShake", 1.0f);
    }

    public override void SelectRight()
    {
        base.SelectRight();
        PopupManager.Instance.SetEvent(this.eventRight);
    }

    void DelayAfterShake()
    {
        PopupManager.Instance.SetEvent(this.eventLeft);
    }

    public void SetInfo(int[] indexies)
    {
        for (int i = 0; i < 4; i++)
        {
            cards[i].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(indexies[i]);
            shakeIndexies[i] = indexies[i];
        }
    }
}
