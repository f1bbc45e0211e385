using UnityEngine;


public class ElasticZoom : MonoBehaviour
{
	#region Variables  		

	//Zoom
	[HideInInspector]
	public Vector3 scaleOrigin;
	[HideInInspector]
	public Vector3 scaleSmall;
	#endregion

	#region Functions  

	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		Init();
	}

	public virtual void Init()
	{
		// The scale set in the scene is the small start, and the target is ten times it, e.g. 0.1
		// becomes 1.
		scaleOrigin = transform.localScale * 10f;
		scaleSmall = transform.localScale;
	}

	void OnEnable()
	{
		// Every enable restarts from small and springs out over 1.5 seconds.
		transform.localScale = scaleSmall;
		LeanTween.scale(gameObject, scaleOrigin, 1.5f).setEase(LeanTweenType.easeOutElastic);
	}
}
#endregion
