// Stand-in for the Unity engine: audio clips and sources as plain data (no sound is made).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        // Seconds: samples per channel over the sample rate.
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.frequency = frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool mute;

        // Time.time at which the last started clip ends.
        float playingUntil = float.NegativeInfinity;

        // True from PlayOneShot until the clip's length has passed in Time.time.
        public bool isPlaying
        {
            get { return Time.time < playingUntil; }
        }

        // A muted source doesn't start playing.
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                playingUntil = Math.Max(playingUntil, Time.time + clip.length);
            }
        }
    }
}
