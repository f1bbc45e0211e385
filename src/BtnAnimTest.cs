/*
 * Gives a clickable object press feedback: pressing shrinks it to 90% of its starting scale, and
 * releasing restores that scale and plays the left and right particle effects.
 */
using System;
using UnityEngine;

public class BtnAnimTest : MonoBehaviour
{
    private Vector3 scaleOrigin;
    private Vector3 scaleZoom;

    public int effectCode;

    public GameObject objChar;
    public GameObject coinSpawner;
    public ParticleSystem particleLeft;
    public ParticleSystem particleRight;

    private Boolean isFirst = true;

    // Use this for initialization
    private void Awake()
    {
        // Both scales keep only x and y, so z is 0 after any press or release.
        scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);
        scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f);
    }

    private void OnMouseDown()
    {
        transform.localScale = scaleZoom;
    }

    private void OnMouseUp()
    {
        Debug.Log ("OnMouseUp");
        transform.localScale = scaleOrigin;

        SpawnSteam();
    }

    private void ChangeChar()
    {
        // Integer Range excludes the maximum, so i falls in 0 to 14.
        int i = UnityEngine.Random.Range(0, 15);

        // Only the first call uses SetFirst; every later call uses SetNext.
        if (isFirst)
        {
            isFirst = false;
            objChar.GetComponent<EnemyChar>().SetFirst(i);
        }
        else
        {
            objChar.GetComponent<EnemyChar>().SetNext(i);
        }
    }

    private void SpawnSteam()
    {
        particleLeft.Play();
        particleRight.Play();
    }
}
