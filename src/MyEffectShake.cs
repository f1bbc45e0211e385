/*
 * Shows card sprites on its renderers and plays its effect sound, and can destroy itself through
 * RemoveIt.
 */
using UnityEngine;

public class MyEffectShake : MonoBehaviour
{
    public enumEffect effectId = enumEffect.none;
    public GameObject[] cards;

    public void SetIndex(int[] _indexies)
    {
        // Fills the first _indexies.Length renderers, so cards must be at least that long.
        for(int i = 0; i < _indexies.Length; i++) {
            cards[i].GetComponent<SpriteRenderer>().sprite = PlayManager.Instance.GetCardSprite(_indexies[i]);
        }
    }

	public void SoundPlay()
	{
		// Silent when DataManager.mbSound is false or effectId is none.
		if (!DataManager.mbSound) {
			return;
		}

		if (effectId != enumEffect.none) {
			SoundManager.Instance.PlayEffect(effectId);
			return;
		}
	}

	private void RemoveIt()
	{
		Destroy(gameObject);
	}
}
