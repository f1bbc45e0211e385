/*
 * Screenshot-share button with the same 90% press shrink as other buttons. A completed click plays
 * the button sound and asks UNative to capture the screen. After 0.2 s it plays the camera sound
 * and flashes sprBox: alpha rises over 0.2 s, then falls over 0.4 s. Half a second after the flash
 * ends, it sends the capture with a text that depends on whether the best score is positive. Each
 * stage starts the next through Invoke or coroutines named by string, so these method names must
 * stay in step with the strings.
 */
using UnityEngine;
using System.Collections;

public class BtnShare : MonoBehaviour 
{
    public SpriteRenderer sprBox;

    Vector3 scaleOrigin;
    Vector3 scaleZoom;

    void Awake()
    {
        // new Vector3(x, y) leaves z at 0, so pressing also sets localScale.z to 0.
        scaleOrigin = new Vector3(transform.localScale.x, transform.localScale.y);
        scaleZoom = new Vector3(transform.localScale.x * 0.9f, transform.localScale.y * 0.9f);
    }

    void OnMouseDown()
    {
        transform.localScale = scaleZoom;
    }

    void OnMouseUp()
    {
        transform.localScale = scaleOrigin;
    }

    void OnMouseUpAsButton()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);

        CaptureAndShare();
    }

    void CaptureAndShare()
    {
        UNative.Instance.CaptureScreen();

        // Invoke looks DelayEffect up by name after 0.2 s; renaming the method stops the flash and
        // the share without any compile error.
        Invoke("DelayEffect", 0.2f);
    }

    void DelayEffect()
    {
        SoundManager.Instance.PlayEffect(enumEffect.camera);
        // Started by name, so StopCoroutine("IEFadeIn") can stop it; IEFadeOut is started by
        // reference and can't be stopped that way.
        StartCoroutine("IEFadeIn");
    }

    IEnumerator IEFadeIn()
    {
        float currentTime = 0.0f;
        while (currentTime < 0.2f)
        {
            // Alpha is elapsed time over 0.2, e.g. 0.1 s gives 0.5; the loop exits before t
            // reaches 1, so the last alpha set is below 1.
            var alpha = Mathf.Lerp(0, 1, currentTime / 0.2f);
            sprBox.color = new Color(sprBox.color.r, sprBox.color.g, sprBox.color.b, alpha);
            // Each pass adds one frame's deltaTime while waiting at least 0.01 s, so with frames
            // shorter than 0.01 s the fade takes longer than 0.2 s of real time.
            currentTime += Time.deltaTime;

            yield return new WaitForSeconds(0.01f);
        }

        yield return StartCoroutine(IEFadeOut());
    }

    IEnumerator IEFadeOut()
    {
        float currentTime = 0.0f;
        while (currentTime < 0.4f)
        {
            var alpha = Mathf.Lerp(1, 0, currentTime / 0.4f);
            sprBox.color = new Color(sprBox.color.r, sprBox.color.g, sprBox.color.b, alpha);
            currentTime += Time.deltaTime;

            // Lerp inside the loop never reaches exactly 0, so the last pass snaps alpha to 0 to
            // leave the box fully hidden.
            if (currentTime >= 0.4f)
            {
                sprBox.color = new Color(sprBox.color.r, sprBox.color.g, sprBox.color.b, 0);
            }

            yield return new WaitForSeconds(0.01f);
        }
        
        // Sharing is delayed a further 0.5 s after the flash has faded out.
        Invoke("DelayShare", 0.5f);
    }

    void DelayShare()
    {
        // A positive best score selects the text with the wealth amount from U.GetStringNumber;
        // zero or negative falls back to a fixed text.
        if (DataManager.mlUserBestScore > 0)
        {
            UNative.Instance.SendShareCapture("Gostop King", "저의 재산은 " + U.GetStringNumber(DataManager.mlUserWealth) + "입니다.\nhttps://play.google.com/store/apps/details?id=com.example.cardking");
        } 
        else
        {
            UNative.Instance.SendShareCapture("Gostop King", "맞고왕 정말 재미있어요~!!\nhttps://play.google.com/store/apps/details?id=com.example.cardking");
        }
    }
}
