/*
 * Popup whose left choice runs the base selection, then EffectManager.ShowPopList.
 */
using UnityEngine;

public class PSimple : BasePop
{    
    public override void SelectLeft()
    {
        base.SelectLeft();
        EffectManager.Instance.ShowPopList();
    }
}
