/*
 * Sets its two renderers to the sprite pair for character _idx from PlayManager, entries 2·_idx
 * and 2·_idx+1.
 */
using UnityEngine;

public class HoguChar : MonoBehaviour
{
	public GameObject[] objChars;
	
	public void SetSprite(int _idx)
	{
		objChars[0].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetSprChar(_idx * 2);
		objChars[1].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetSprChar(_idx * 2 + 1);
	}
}
