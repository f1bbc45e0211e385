/*
 * On/off settings button. Its btnType picks which stored setting it mirrors, and at Start it shows
 * objOn or objOff to match that setting. A completed click sends strAction to this same object,
 * which should name one of the public Set methods. Each Set method flips or advances a value in
 * DataManager, applies any side effect, refreshes the pair of sprites and saves. The Google button
 * instead logs out, or starts a login that reports back by method name.
 */
using UnityEngine;

public class BtnToggle : MonoBehaviour
{
    /// <summary>
    /// Method name invoked on this GameObject itself, not on its parent as in BtnBasic.
    /// </summary>
    public string strAction;

    Vector3 scaleOrigin;
    Vector3 scaleZoom;

    public GameObject objOn;
    public GameObject objOff;

    /// <summary>
    /// enumMenu values with no case in SetButton leave both sprite objects as they are.
    /// </summary>
    public enumMenu btnType;
    // Use this for initialization
    void Awake()
    {
        scaleOrigin = new Vector3(this.transform.localScale.x, this.transform.localScale.y);
        scaleZoom = new Vector3(this.transform.localScale.x * 0.9f, this.transform.localScale.y * 0.9f);
    }

    void Start()
    {
        SetButton();
    }

    void SetButton()
    {
        switch (btnType)
        {
            case enumMenu.BGM:
                SetBGMSprite();
                break;
            case enumMenu.Sound:
                SetSoundSprite();
                break;
            case enumMenu.Speed:
                SetSpeedSprite();
                break;
            case enumMenu.Google:
                SetGoogleSprite();
                break;
            case enumMenu.FullScreen:
                SetFullScreenSprite();
                break;
            case enumMenu.HandDisplay:
                SetHandSizeSprite();
                break;
        }

    }
    void OnMouseDown()
    {
        this.transform.localScale = scaleZoom;
    }

    void OnMouseUp()
    {
        this.transform.localScale = scaleOrigin;
    }

    void OnMouseUpAsButton()
    {
        SoundManager.Instance.PlayEffect(enumEffect.btn);
        // A name that does not match a method on this object's components makes SendMessage log an
        // error.
        this.SendMessage(strAction);
    }

    public void SetBGM()
    {
        DataManager.mbBGM = !DataManager.mbBGM;
        // The flag is flipped before MainManager is called, so it sees the new value.
        MainManager.Instance.StartBGM();
        SetBGMSprite();
        DataManager.Instance.Save();
    }

    public void SetSound()
    {
        DataManager.mbSound = !DataManager.mbSound;
        SetSoundSprite();
        DataManager.Instance.Save();
    }

    public void SetFullScreen()
    {
        DataManager.mbFullScreen = !DataManager.mbFullScreen;
        // Applies the new flag to the actual window state before saving.
        Screen.fullScreen = DataManager.mbFullScreen;
        SetFullScreenSprite();
        DataManager.Instance.Save();
    }

    public void SetHandDisplay()
    {
        DataManager.mbHandSize = !DataManager.mbHandSize;
        SetHandSizeSprite();
        DataManager.Instance.Save();
    }

    public void SetSpeed()
    {
        // How the speed value changes is up to DataManager. The sprite then shows "on" only when
        // miSpeed equals 1.
        DataManager.Instance.SpeedUp();
        
        SetSpeedSprite();
        DataManager.Instance.Save();
    }

    public void SetGoogle()
    {
        // When already signed in, a click logs out and refreshes right away. Otherwise it starts a
        // login and passes this GameObject and the name of the refresh method.
        if (MyGoogle.Instance.CompleteAuth())
        {
            MyGoogle.Instance.LogOut();
            SetGoogleSprite();
        }
        else
        {
            MyGoogle.Instance.StartLoginCallback(this.gameObject, "SetGoogleSprite");
        }
    }

    /// <summary>
    /// All sprite methods follow one pattern: exactly one of objOn and objOff is active, according
    /// to the current setting.
    /// </summary>
    public void SetBGMSprite()
    {
        if (DataManager.mbBGM)
        {
            objOn.SetActive(true);
            objOff.SetActive(false);
        }
        else
        {
            objOn.SetActive(false);
            objOff.SetActive(true);
        }
    }

    void SetSoundSprite()
    {
        if (DataManager.mbSound)
        {
            objOn.SetActive(true);
            objOff.SetActive(false);
        }
        else
        {
            objOn.SetActive(false);
            objOff.SetActive(true);
        }
    }

    void SetSpeedSprite()
    {
        if (DataManager.miSpeed == 1)
        {
            objOn.SetActive(true);
            objOff.SetActive(false);
        }
        else
        {
            objOn.SetActive(false);
            objOff.SetActive(true);
        }
    }
    void SetFullScreenSprite()
    {
        if (DataManager.mbFullScreen)
        {
            objOn.SetActive(true);
            objOff.SetActive(false);
        }
        else
        {
            objOn.SetActive(false);
            objOff.SetActive(true);
        }
    }
    void SetHandSizeSprite()
    {
        if (DataManager.mbHandSize)
        {
            objOn.SetActive(true);
            objOff.SetActive(false);
        }
        else
        {
            objOn.SetActive(false);
            objOff.SetActive(true);
        }
    }

    void SetGoogleSprite()
    {
        if (MyGoogle.Instance.CompleteAuth())
        {
            objOn.SetActive(true);
            objOff.SetActive(false);
        }
        else
        {
            objOn.SetActive(false);
            objOff.SetActive(true);
        }
    }

}
