/*
 * Shows three cards for a shake choice. Init must run before SetInfo, which writes into the
 * three-slot array Init allocates. Confirming plays the shake effect on those indices and forwards
 * the left event one second later; declining forwards the right event at once.
 */
using UnityEngine;

public class PShakeUser : BasePop
{
    public GameObject[] cards;

    int[] shakeIndexies;

    public override void Init()
    {
        base.Init();

        shakeIndexies = new int[3];
    }

    public void SetInfo(int[] indexies)
    {
        for(int i = 0; i < 3; i++)
        {
            cards[i].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(indexies[i]);
            shakeIndexies[i] = indexies[i];
        }
    }

    public override void SelectLeft()
    {
        base.SelectLeft();
        EffectManager.Instance.ShowShake(shakeIndexies);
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
}
