/*
 * Four-card popup. SetInfo needs four entries in childs and indexies, and the left button closes
 * it and then calls EffectManager's ShowPopList.
 */
using UnityEngine;

public class P4Gwang : BasePop {
	
	public GameObject[] childs;

	public void SetInfo(int[] indexies)
	{
		for(int i=0;i<4;i++)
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
