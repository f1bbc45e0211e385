using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The back key closes the settings popup first, and the penalty popup only if settings is not
/// open.
/// </summary>
public class KeyManager : MonoBehaviour
{
    //* back 버튼을 누르면, 
    //*   1. setting 팝업이 나와있으면 없애기
    //*   2. penalty 팝업이 나와있으면 없애기

	public GameObject popSetting;
	public GameObject popPenalty;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if (popSetting.activeSelf) {
				SoundManager.Instance.PlayEffect(enumEffect.btn);
				popSetting.SetActive(false);
            } else if (popPenalty.activeSelf) {
				SoundManager.Instance.PlayEffect(enumEffect.btn);
				popPenalty.SetActive(false);
			}
		}

    }
}
