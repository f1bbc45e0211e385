/*
 * Three-card popup with the same flow as P2Gwang: SetInfo fills three children from card indexes,
 * and the left button closes it and calls EffectManager's ShowPopList.
 */
using UnityEngine;

public class P3Gwang : BasePop {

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
