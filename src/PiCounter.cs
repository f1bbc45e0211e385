/*
 * Shows a count box with a number at a given position, and hides it for a score of zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiCounter : MonoBehaviour
{
	public bool isEnemy;
	public GameObject objBox;
	public GameObject txtCount;
	private int curCount;

	public void HideSelf()
	{
		objBox.SetActive(false);
		txtCount.SetActive(false);
		curCount = 0;
	}
	public void UpdateCounter(int _score, float _posX, float _posY)
	{
		// curCount caches the last score, so an unchanged score also skips repositioning; HideSelf
		// resets it to 0 so the next positive score is drawn again.
		if (_score == curCount) {
			return;
		}

		curCount = _score;
		
		if (_score > 0) {
			objBox.SetActive(true);
			txtCount.SetActive(true);
			txtCount.GetComponent<Text>().text = _score.ToString();
			//* 이닛 포지션 줌
			transform.position = new Vector3(_posX, _posY, transform.position.z);
		} else {
			objBox.SetActive(false);
			txtCount.SetActive(false);
		}
	}
}
