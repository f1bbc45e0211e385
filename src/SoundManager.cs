/*
 * Keeps one sound player across scene loads and plays clips as one-shots on the attached
 * AudioSource. Effects index sndEffect by enumEffect. Voices use sndUser on the user's turn;
 * otherwise the level picks one of three character banks. Both are silent when DataManager.mbSound
 * is false or the index is none.
 */
using UnityEngine;

/**
* 게임 전체에서 사용하는 SoundManager
*/
public class SoundManager : MonoBehaviour
{
    public AudioClip[] sndEffect;
    public AudioClip[] sndUser;
    public AudioClip[] sndChar0;
    public AudioClip[] sndChar1;
    public AudioClip[] sndChar2;

    /// <summary>
    /// Static, so it stays set across scene loads; any later copy is destroyed in Awake.
    /// </summary>
    private static bool mbCreated;
    public static SoundManager Instance = null;

    int idxVoice = 0;

    void Awake()
    {       
        // Instance is kept at the first object; a duplicate never replaces it before being
        // destroyed.
        if(Instance == null)
        {
            Instance = this;
        }
        if (!mbCreated)
        {
            DontDestroyOnLoad(this.gameObject);
            mbCreated = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void StopSound()
    {
        if(GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    void MakeSound(AudioClip _clip)
    {
        GetComponent<AudioSource>().PlayOneShot(_clip);
    }

    public void PlayEffect(enumEffect _idx)
    {
        if(DataManager.mbSound == false || _idx == enumEffect.none)
        {
            return;
        }

        // The enum value is used directly as the array index, so sndEffect's order must match
        // enumEffect.
        MakeSound(sndEffect[(int)_idx]);
    }

    public void PlayVoice(int _level, enumVoice _idx)
    {
        if (DataManager.mbSound == false || _idx == enumVoice.none)
        {
            return;
        }

        if (PlayManager.Instance.IsUserTurn)
        {
            MakeSound(sndUser[(int)_idx]);
        }
        else
        {
            // Special levels choose the bank by the current level's character; others use
            // LEVEL_SHOW, whose values start at 1, so a shown level of 1 reads NORMAL_VOICES[0].
            if (D.LEVEL_TYPE[DataManager.curPlayLevel] == enumType.special)
            {
                idxVoice = D.SPECIAL_VOICES[(int)DataManager.arrayChar[DataManager.curPlayLevel]];
            }
            else
            {
                idxVoice = D.NORMAL_VOICES[D.LEVEL_SHOW[_level] - 1];
            }
            
            // Bank 0 and 1 map directly; any other value plays from sndChar2.
            if (idxVoice == 0)
            {
                MakeSound(sndChar0[(int)_idx]);
            }
            else if (idxVoice == 1)
            {
                MakeSound(sndChar1[(int)_idx]);
            }
            else
            {
                MakeSound(sndChar2[(int)_idx]);
            }
        }
    }
}
