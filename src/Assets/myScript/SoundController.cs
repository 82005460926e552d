/*
 * Persistent sound player with a lazily found singleton. All effects share one audioSource:
 * PlaySound sets volume 0.7 and swaps in the clip for the given type, while IsPlaying and
 * StopPlaySound map the type the same way and compare the result with the loaded clip. Background
 * music lives on mainaudioSource, which only the mute and volume methods touch.
 */
using UnityEngine;
using UnityEngine.UI;


public class SoundController : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioSource mainaudioSource;
    public AudioClip clickClip;
    public AudioClip gameoverClip;
    public AudioClip gamewinClip;

    public AudioClip soundtrackClip;


    /// <summary>
    /// Only the first four types have their own clips; GOBACK, DROPIN, PICKUP and CAPTURE all fall
    /// back to clickClip.
    /// </summary>
    public enum SOUND_TYPE { CLICK, GAME_OVER, GAME_WIN, SOUND_TRACK, GOBACK, DROPIN, PICKUP, CAPTURE };


    public static SoundController s_instance;

    public static SoundController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<SoundController>();
            }

            return s_instance;
        }
    }



    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void PlaySound(SOUND_TYPE soundType)
    {
        audioSource.volume = 0.7f;
        // Because every effect uses one source, playing a new type replaces the clip of any sound
        // still playing.
        switch (soundType)
        {
            case SOUND_TYPE.CLICK:
                audioSource.clip = clickClip;
                break;
            case SOUND_TYPE.GAME_OVER:
                audioSource.clip = gameoverClip;
                break;
            case SOUND_TYPE.GAME_WIN:
                audioSource.clip = gamewinClip;
                break;
            case SOUND_TYPE.SOUND_TRACK:
                audioSource.clip = soundtrackClip;
                break;

            default:
                audioSource.clip = clickClip;
                break;
        }
        audioSource.Play();
    }

    public bool IsPlaying(SOUND_TYPE soundType)
    {
        AudioClip clip;
        switch (soundType)
        {
            case SOUND_TYPE.CLICK:
                clip = clickClip;
                break;
            case SOUND_TYPE.GAME_OVER:
                clip = gameoverClip;
                break;
            case SOUND_TYPE.GAME_WIN:
                clip = gamewinClip;
                break;
            case SOUND_TYPE.SOUND_TRACK:
                clip = soundtrackClip;
                break;

            default:
                clip = clickClip;
                break;
        }

        // True only while the source plays this exact clip; types that share clickClip can't be
        // told apart, so IsPlaying(DROPIN) is true during a click.
        return audioSource.isPlaying && audioSource.clip == clip;
    }

    public void StopPlaySound(SOUND_TYPE soundType)
    {
        AudioClip clip;
        switch (soundType)
        {
            case SOUND_TYPE.CLICK:
                clip = clickClip;
                break;
            case SOUND_TYPE.GAME_OVER:
                clip = gameoverClip;
                break;
            case SOUND_TYPE.GAME_WIN:
                clip = gamewinClip;
                break;
            case SOUND_TYPE.SOUND_TRACK:
                clip = soundtrackClip;
                break;

            default:
                clip = clickClip;
                break;
        }

        // Stops only when the loaded clip matches, so stopping one type leaves a different playing
        // clip untouched.
        if (audioSource.clip == clip)
            audioSource.Stop();
    }

    public void MuteBgMusic(bool muteStatus)
    {
        mainaudioSource.mute = muteStatus;
    }


    /// <summary>
    /// Mutes only the effect source; music on mainaudioSource keeps its own mute state.
    /// </summary>
    public void MuteAllSound(bool muteStatus)
    {
        audioSource.mute = muteStatus;
    }


    /// <summary>
    /// Lowers music to 0.15; ResumeMainVol sets a fixed 0.66 rather than restoring an earlier
    /// volume.
    /// </summary>
    public void SubMainVol()
    {
        mainaudioSource.volume = 0.15f;
    }


    public void ResumeMainVol()
    {
        mainaudioSource.volume = 0.66f;
    }



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
