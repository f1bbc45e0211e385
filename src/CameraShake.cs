/*
 * Shakes a transform, by default this object's, around the local position recorded at Awake.
 * StartShake sets a countdown and starts a repeating Shake call. Each call offsets the position
 * randomly and lowers the countdown, and the last call puts the position back and cancels the
 * repetition.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    public float shake;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    Vector3 originalPos;
    // Use this for initialization
    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
        // Recorded only once, so every shake returns the camera to where it was at Awake.
        originalPos = camTransform.localPosition;
    }

    public void StartShake(float _time)
    {
        shake = _time;
        // Cancelling first keeps repeated StartShake calls from stacking several repeating
        // invokes.
        CancelInvoke("Shake");

        InvokeRepeating("Shake", 0, .01f);
    }

    void Shake()
    {
        if (shake > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            // The countdown drops by deltaTime × decreaseFactor on each call, so a larger
            // decreaseFactor shortens the shake.
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0.0f;
            camTransform.localPosition = originalPos;
            CancelInvoke("Shake");
        }
    }
}
