/*
 * Shows queued messages one at a time in a text box that fades in and out. AddMessage only queues;
 * StartShow begins playback unless a run is already going. For each message, ShowNext sets the
 * text, plays a sound chosen by isEnemy, fades text and box in over 0.2 s, holds 0.6 s, and fades
 * out over 0.2 s. The fade-out then calls ShowNext again, so messages added during a run are shown
 * in the same run. inProcess stays true until the queue empties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StaticToast : MonoBehaviour 
{
    private const float duration_fadein = 0.2f;
    private const float duration_fadeout = 0.2f;

    public bool isEnemy;
    public Text txtMessage;
    public SpriteRenderer sprBox;

    /// <summary>
    /// FIFO queue of messages; index 0 is shown next.
    /// </summary>
    private System.Collections.ArrayList messages;
    /// <summary>
    /// True from the first message until ShowNext finds the queue empty; it keeps StartShow from
    /// starting a second fade chain.
    /// </summary>
    private bool  inProcess;

    void Awake()
    {
        messages = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Doesn't start showing; StartShow must follow, unless a run is already in progress and will
    /// pick the message up.
    /// </summary>
    public void AddMessage(string _msg)
    {
        messages.Add(_msg);
    }

    public void SetString(string _msg)
    {
        txtMessage.text = _msg;
    }

    public void StartShow()
    {
        if (inProcess)
        {
            return;
        }

        ShowNext();
    }

    void ShowNext()
    {
        if (messages.Count <= 0)
        {
            inProcess = false;
            return;
        }

        string _msg = messages[0].ToString();
        messages.RemoveAt(0);

        SetString(_msg);
        inProcess = true;

        FadeIn();
    }

    void FadeIn()
    {
        // isEnemy selects which effect sound plays with each message.
        SoundManager.Instance.PlayEffect(isEnemy? enumEffect.sorry : enumEffect.maybe);

        StartCoroutine(IEFadeIn());
    }

    IEnumerator IEFadeIn()
    {
        float currentTime = 0.0f;
        while (currentTime < duration_fadein)
        {
            // Alpha is elapsed time over duration_fadein, e.g. 0.1 s gives 0.5.
            var alpha = Mathf.Lerp(0, 1, currentTime / duration_fadein);
            txtMessage.color = new Color(txtMessage.color.r, txtMessage.color.g, txtMessage.color.b, alpha);
            sprBox.color = new Color(sprBox.color.r, sprBox.color.g, sprBox.color.b, alpha);
            currentTime += Time.deltaTime;

            yield return new WaitForSeconds(0.01f);
        }

        // Holds the message for 0.6 s after the fade-in before fading out.
        yield return new WaitForSeconds(0.6f);
        yield return StartCoroutine(IEFadeOut());
    }

    IEnumerator IEFadeOut()
    {
        float currentTime = 0.0f;
        while (currentTime < duration_fadeout)
        {
            var alpha = Mathf.Lerp(1, 0, currentTime / duration_fadeout);
            txtMessage.color = new Color(txtMessage.color.r, txtMessage.color.g, txtMessage.color.b, alpha);
            sprBox.color = new Color(sprBox.color.r, sprBox.color.g, sprBox.color.b, alpha);
            currentTime += Time.deltaTime;

            // The last pass snaps both alphas to 0, since Lerp inside the loop never reaches it.
            if (currentTime >= duration_fadeout)
            {
                txtMessage.color = new Color(txtMessage.color.r, txtMessage.color.g, txtMessage.color.b, 0);
                sprBox.color = new Color(sprBox.color.r, sprBox.color.g, sprBox.color.b, 0);
            }

            yield return new WaitForSeconds(0.01f);
        }

        // Shows the next queued message, or ends the run if none remain.
        ShowNext();
    }
}
