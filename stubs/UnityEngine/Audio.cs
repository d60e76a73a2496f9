// Plain stand-in for the Unity engine: AudioClip and AudioSource (no sound; a clip plays for its length in unscaled time).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        internal AudioClip(string clipName, float length)
        {
            name = clipName;
            m_Length = length;
        }

        public float length => m_Length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private double m_PlayFrom;       // unscaled time the clip starts (after a delay)
        [NonSerialized] private double m_OneShotsUntil;  // unscaled time the last one-shot ends

        public bool isPlaying
        {
            get
            {
                double now = Time.s_UnscaledTime;
                bool main = m_Playing && clip != null && (loop || now < m_PlayFrom + clip.length);
                return main || now < m_OneShotsUntil;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_PlayFrom = Time.s_UnscaledTime + delay;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            m_OneShotsUntil = Math.Max(m_OneShotsUntil, Time.s_UnscaledTime + oneShot.length);
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotsUntil = 0.0;
        }
    }
}
