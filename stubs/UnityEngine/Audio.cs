// Stand-in for UnityEngine.AudioSource and AudioClip: nothing is heard; a source records what it was
// asked to play (Played) and whether it is playing.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public readonly List<string> Played = new List<string>();

        public void Play() { isPlaying = clip != null; Played.Add(clip == null ? "(none)" : clip.name); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Played.Add(clip == null ? "(none)" : clip.name); }
    }
}
