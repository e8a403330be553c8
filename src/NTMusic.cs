/*
 * Plays background music from a single object that survives scene loads, tracked through a static
 * current instance and a static playing flag. The source's volume is the saved global music volume
 * times the player's own localVolume. A newly woken player either discards itself as a duplicate
 * or replaces the old one. FadeVolume tweens localVolume and can pause at silence, keeping the
 * position to resume from.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class NTMusic : MonoBehaviour
{
    private AudioSource _audio;
    /// <summary>
    /// Per-player multiplier on the global volume; with a global volume of 0.5 and this at 0.8, the
    /// source plays at 0.4.
    /// </summary>
    [SerializeField] private float _localVolume = 1;

    public bool loopMusic = true;
    /// <summary>
    /// Shared by every instance, not per object; Play reads it to choose between unpausing and
    /// starting over.
    /// </summary>
    private static bool _playing;
    private static NTMusic _instance;

    private LTDescr fadeAnim;
    private float resumeTime;

    public float localVolume {
        get { return _localVolume; }
        set { _localVolume = value; audioSource.volume = volume * _localVolume; }
    }

    public AudioSource audioSource
    {
        get
        {
            if (_audio == null)
            {
                _audio = GetComponent<AudioSource>();
            }
            return _audio;
        }
    }

    public static bool playing { get { return _playing; } }

    public static NTMusic instance { get { return _instance; } }

    public static float volume
    {
        get
        {
            return PlayerPrefs.GetFloat("music_volume", 0.5f);
        }

        set
        {
            float v = Mathf.Clamp01(value);
            PlayerPrefs.SetFloat("music_volume", v);
            PlayerPrefs.Save();
            if (_instance != null)
            {
                _instance.audioSource.volume = v * _instance.localVolume;
            }
            NTSound.ApplyMusicVolume();
        }
    }

    void Awake()
    {
        audioSource.playOnAwake = false;
        audioSource.loop = loopMusic;
        audioSource.spatialBlend = 0f;
        audioSource.volume = volume * localVolume;

        if (_instance == null)
        {
            _instance = this;

            DontDestroyOnLoad(gameObject);
            Play();
        }
        else
        {
            // A new player counts as a duplicate only when both its clip and its localVolume match
            // the current player's.
            if (_instance.audioSource.clip == audioSource.clip && _instance.localVolume == localVolume)
            {
                //same clip and already playing, just leave the instance playing and pitch our version
                Destroy(gameObject); //rid ourselves of this new version
                return;
            }
            //else we're a new piece of music and have to stop our old one
            Stop();
            Destroy (_instance.gameObject);
            _instance = this; //take ownership of static reference to music playing

            //make sure we stick around
            DontDestroyOnLoad(gameObject);
            Play();
        }
    }

    public void Play()
    {
        // Unpauses only when music is flagged as playing but this source is silent; otherwise the
        // clip starts from the beginning.
        if (_playing && !audioSource.isPlaying)
        {
            audioSource.volume = volume * localVolume;
            audioSource.UnPause();
        }
        else
        {
            _playing = true;
            audioSource.volume = volume * localVolume;
            audioSource.Play();
        }
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    public void UnPause()
    {
        audioSource.volume = volume * localVolume;
        audioSource.UnPause();
    }
    
    public void Stop()
    {
        audioSource.Stop();
        _playing = false;
    }

    public void FadeVolume(float endVolume, float time, LeanTweenType ease, bool pauseOnZero = true)
    {
        // A source paused by an earlier fade to zero restarts at the saved position before the new
        // fade begins.
        if (pauseOnZero && !audioSource.isPlaying)
        {
            audioSource.time = resumeTime;
            audioSource.Play();
        }
        // Cancelling the running fade first keeps two tweens from writing localVolume at once.
        if (fadeAnim != null)
        {
            fadeAnim.cancel();
            fadeAnim.cleanup();
            fadeAnim = null;
        }

        fadeAnim = LeanTween.value (gameObject, (float f) => { localVolume = f; }, localVolume, endVolume, time)
                            .setEase (ease).setIgnoreTimeScale(true).setOnComplete (() =>
                                {
                                    if (pauseOnZero && endVolume == 0)
                                    {
                                        resumeTime = audioSource.time;
                                        audioSource.Pause();
                                    }
                                    fadeAnim = null;
                                });
    }

    public void SetAudioClip(AudioClip clip)
    {
        // Stopping before the clip swap and playing after makes the new clip start from its
        // beginning whenever music is flagged as playing.
        if (playing)
        {
            audioSource.Stop();
        }
        audioSource.clip = clip;
        if (playing)
        {
            audioSource.Play();
        }
    }
}
