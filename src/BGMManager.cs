using System.Collections;
using UnityEngine;

/// <summary>
/// Plays one looping background track at a time, found by clip name, with pause and cross fade.
/// </summary>
public class BGMManager : MonoBehaviour
{
    public static BGMManager Instance { get; private set; }

    [SerializeField] private AudioClip[] clips = null;
    private AudioSource audioSource;
    private bool isPaused;
    private bool isFading;
    private float volume = 1f;

    public float masterVolume
    {
        get { return volume; }
        set
        {
            volume = value;
            audioSource.volume = value;
        }
    }

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
        audioSource.loop = true;
    }

    public void PlayBGM(string clipName)
    {
        StopAllCoroutines();
        isFading = false;
        isPaused = false;
        audioSource.clip = FindClip(clipName);
        audioSource.volume = volume;
        audioSource.Play();
    }

    public void PauseBGM()
    {
        // A running fade would otherwise start its track while music is off.
        StopAllCoroutines();
        isFading = false;
        if (audioSource.isPlaying)
        {
            audioSource.Pause();
            isPaused = true;
        }
    }

    /// <summary>
    /// Returns false when nothing was paused, so the caller starts a track itself.
    /// </summary>
    public bool UnPauseBGM()
    {
        if (!isPaused)
            return false;

        isPaused = false;
        audioSource.volume = volume;
        audioSource.UnPause();
        return true;
    }

    public void CrossFadeBGM(string clipName, float duration)
    {
        AudioClip clip = FindClip(clipName);
        // While a fade toward another track runs, the old one still plays.
        if (audioSource.clip == clip && audioSource.isPlaying && !isFading)
            return;

        StopAllCoroutines();
        StartCoroutine(CrossFade(clip, duration));
    }

    /// <summary>
    /// Fades the current track out and the new one in, each over duration, on unscaled time so a
    /// paused game does not hold the music.
    /// </summary>
    private IEnumerator CrossFade(AudioClip clip, float duration)
    {
        isFading = true;
        float startVolume = audioSource.volume;
        for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
        {
            audioSource.volume = Mathf.Lerp(startVolume, 0f, t / duration);
            yield return null;
        }

        isPaused = false;
        audioSource.clip = clip;
        audioSource.Play();
        isFading = false;
        for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
        {
            audioSource.volume = Mathf.Lerp(0f, volume, t / duration);
            yield return null;
        }
        audioSource.volume = volume;
    }

    private AudioClip FindClip(string clipName)
    {
        foreach (var clip in clips)
        {
            if (clip.name == clipName)
                return clip;
        }

        Debug.LogWarning("No music clip named " + clipName);
        return null;
    }
}
