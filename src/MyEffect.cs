/*
 * Destroys its own GameObject when its private RemoveIt method is invoked.
 */
using UnityEngine;

public class MyEffect : MonoBehaviour
{
	private void RemoveIt()
	{
		Destroy(gameObject);
	}
}
