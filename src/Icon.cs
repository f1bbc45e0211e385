/*
 * Shows a random sprite from icons at start; integer Random.Range never returns its upper bound,
 * so any index is valid.
 */
using UnityEngine;

public class Icon : MonoBehaviour
{
	public Sprite[] icons;
	// Use this for initialization
	void Start()
	{
		int i = Random.Range(0, icons.Length);
		GetComponent<SpriteRenderer>().sprite = icons[i];
	}
}
