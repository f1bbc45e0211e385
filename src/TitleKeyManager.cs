using UnityEngine;

public class TitleKeyManager : MonoBehaviour
{
	#region Variables  
	#endregion
	#region Functions  
	// Update is called every frame, if the MonoBehaviour is enabled.
	void Update()
	{
		// On Android the back button arrives as Escape. Either key exits at once.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) {
			ADInfo.Instance.FastExit();
		}
	}
}
#endregion
