/*
 * Plays a sound effect by name by scanning the serialized clip array and giving the first match to
 * the attached AudioSource. Awake sets the static Instance, which the static click helper relies
 * on.
 */
using UnityEngine;

/// <summary>
/// Plays sound effects by clip name on its AudioSource. Nothing plays while sound is off.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    [SerializeField] private AudioClip[] clips = null;
    private AudioSource audioSource;

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public static void PlayButtonClick()
    {
        Instance.PlaySFX("ui_btn_click");
    }

    public void PlaySFX(string clipName)
    {
        // The player's sound setting is checked before the lookup, so no clip is searched for or
        // played while it is off.
        if (!PlayerInfo.Instance.myData.isSoundOn)
            return;

        foreach (var clip in clips)
        {
            if (clip.name == clipName)
            {
                audioSource.clip = clip;
                audioSource.Play();
                return;
            }
        }

        Debug.LogWarning("No sound clip named " + clipName);
    }

    public void SFXStart()
    {
        audioSource.mute = false;
    }

    public void SFXStop()
    {
        // Muting keeps any later PlaySFX silent until SFXStart unmutes.
        audioSource.Stop();
        audioSource.mute = true;
    }
}
