/*
 * Pressable sprite button that grows by 10% while held. A completed click plays the button sound
 * and slides in either an enemy or a user info panel, chosen by isEnemy.
 */
using UnityEngine;

public class BtnAlpha : MonoBehaviour
{
    public GameObject objInfo;
    public bool isEnemy;
    Vector3 scaleOrigin;
    Vector3 scaleZoom;
    // Use this for initialization
    void Awake()
    {
        scaleOrigin = new Vector3(this.transform.localScale.x , this.transform.localScale.y);
        // Enlarges rather than shrinks on press, unlike the other buttons.
        scaleZoom = new Vector3(this.transform.localScale.x * 1.1f, this.transform.localScale.y * 1.1f);
    }

    void OnMouseDown()
    {
        this.transform.localScale = scaleZoom;
    }

    void OnMouseUp()
    {
        this.transform.localScale = scaleOrigin;
    }

    /// <summary>
    /// Unity raises this only when the release happens over the same collider that was pressed.
    /// </summary>
    void OnMouseUpAsButton()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        // objInfo must carry EnemyPanel when isEnemy is set and UserPanel otherwise.
        if (isEnemy)
        {
            objInfo.GetComponent<EnemyPanel>().MoveToInside();
        }
        else
        {
            objInfo.GetComponent<UserPanel>().MoveToInside();
        }
    }
}
