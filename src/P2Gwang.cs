/*
 * Popup showing three cards. SetInfo needs at least three entries in both childs and indexies, and
 * the left button closes the popup and then calls EffectManager's ShowPopList.
 */
using UnityEngine;

public class P2Gwang : BasePop {

	public GameObject[] childs;

	public void SetInfo(int[] indexies)
	{
        for(int i=0;i<3;i++)
		{
            childs[i].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(indexies[i]);
		}
	}

	public override void SelectLeft()
	{
        base.SelectLeft();
        EffectManager.Instance.ShowPopList();
	}
}
