/*
 * Plays effect clips through one AudioSource on a hidden object that is created on first use and
 * kept across scenes. The mute flag lives in PlayerPrefs and is read on every play, and setting it
 * notifies OnMuteCallback subscribers.
 */
using UnityEngine;

/// <summary>
/// 2D sound effects of the WJ framework, played on one hidden source kept across scenes. The mute
/// switch is stored in "isSound2DMute".
/// </summary>
public static class WJSound2D
{
    public delegate void EventMute(bool isMute);
    public static event EventMute OnMuteCallback;

    private static AudioSource sSource;

    public static bool Mute
    {
        // A missing key reads as 0, so sound stays on until it is first muted.
        get { return PlayerPrefs.GetInt("isSound2DMute", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("isSound2DMute", value ? 1 : 0);
            // Save writes the flag to storage at once instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();
            if (OnMuteCallback != null)
                OnMuteCallback(value);
        }
    }

    private static AudioSource Source
    {
        get
        {
            // Unity's null test is also true for a destroyed object, so a source that was
            // destroyed is built again.
            if (sSource == null)
            {
                GameObject obj = new GameObject("_WJSound2D_");
                Object.DontDestroyOnLoad(obj);
                sSource = obj.AddComponent<AudioSource>();
            }
            return sSource;
        }
    }

    public static void PlayEffect(AudioClip clip, bool loop, float volume = 1f, float delay = 0f)
    {
        if (Mute || clip == null)
            return;
        AudioSource source = Source;
        // A looping clip replaces the source's clip and plays until it is stopped, while one-shots
        // mix over it without changing the clip or the loop flag.
        if (loop)
        {
            source.clip = clip;
            source.loop = true;
            source.volume = volume;
            source.Play();
        }
        else
        {
            source.PlayOneShot(clip, volume);
        }
    }
}
