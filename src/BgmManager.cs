/*
 * Keeps a single background-music player that survives scene changes. The static mbCreated flag
 * lets only the first instance persist and fetch its AudioSource, and later copies destroy
 * themselves in Awake. Playback is gated by the DataManager.mbBGM setting.
 */
using UnityEngine;

public class BgmManager : MonoBehaviour
{
    public static BgmManager Instance = null;
    private AudioSource audioSource; // 플레이 중이던 음원 재생상태
    public AudioClip sndBgm; // 배경음
    static bool mbCreated;
   
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // mbCreated is static, so it outlives every object; each copy that a scene reload creates
        // sees true and is destroyed.
        if (!mbCreated)
        {
            DontDestroyOnLoad(gameObject);
            mbCreated = true;
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    void Init()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayBGM()
    {
        // When music is turned off in the settings, the call does nothing.
        if (DataManager.mbBGM)
        {
            audioSource.clip = sndBgm;
            audioSource.loop = true;
            audioSource.Play();
        }
    }

    public void StopBGM()
    {
        if (audioSource.isPlaying)
        {
            // Uses Pause rather than Stop, and only when a clip is playing.
            audioSource.Pause();
        }
    }
}
