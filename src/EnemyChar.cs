/*
 * Shows two character portraits, each drawn from a pair of sprites, and animates the switch
 * between them. Awake loads every sprite under the Resources path Image/character, and character n
 * uses entries 2n and 2n+1. SetFirst fills renderers 0-1 and sets the First animator flag. SetNext
 * fills renderers 2-3 and fires the Change trigger. Swap then exchanges the two pairs, so the new
 * character ends up in 0-1.
 */
using UnityEngine;

public class EnemyChar : MonoBehaviour
{
	private Sprite[] temp;
	private Sprite[] sprChar;
	private Animator anim;
	public GameObject[] objChars;

	private void Awake()
	{
		anim = GetComponent<Animator>();
		// temp is a fixed two-entry buffer that Swap reuses on every call.
		temp = new Sprite[2];
		LoadSprite();
	}

	public void SetFirst(int _idx)
	{
		objChars[0].GetComponent<SpriteRenderer>().sprite = GetSprChar(_idx * 2);
		objChars[1].GetComponent<SpriteRenderer>().sprite = GetSprChar(_idx * 2 + 1);
		anim.SetBool("First", true);
		PlayManager.Instance.enemyInfo.ShowDialog();
	}

	public void SetNext(int _idx)
	{
		objChars[2].GetComponent<SpriteRenderer>().sprite = GetSprChar(_idx * 2);
		objChars[3].GetComponent<SpriteRenderer>().sprite = GetSprChar(_idx * 2 + 1);
		anim.SetTrigger("Change");
	}

	public void SoundPlay()
	{
		SoundManager.Instance.PlayEffect(enumEffect.card_stronger);
	}

	public void Swap()
	{
		// temp holds the 2-3 pair while the 0-1 pair is copied over it.
		temp[0] = objChars[2].GetComponent<SpriteRenderer>().sprite;
		temp[1] = objChars[3].GetComponent<SpriteRenderer>().sprite;
		objChars[2].GetComponent<SpriteRenderer>().sprite = objChars[0].GetComponent<SpriteRenderer>().sprite;
		objChars[3].GetComponent<SpriteRenderer>().sprite = objChars[1].GetComponent<SpriteRenderer>().sprite;
		objChars[0].GetComponent<SpriteRenderer>().sprite = temp[0];
		objChars[1].GetComponent<SpriteRenderer>().sprite = temp[1];
		PlayManager.Instance.enemyInfo.ShowDialog();
	}

	private void LoadSprite()
	{
		sprChar = Resources.LoadAll<Sprite>("Image/character");
	}

	private Sprite GetSprChar(int _idx)
	{
		return sprChar[_idx];
	}
}
