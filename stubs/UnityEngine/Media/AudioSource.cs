// Stand-in for Unity's AudioSource (Unity engine, not here): no sound; it plays on the simulated clock, worked out from Time.time when asked.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Mute;

        private const int Stopped = 0, Playing = 1, Paused = 2;
        [NonSerialized] private int state;
        [NonSerialized] private float startAt;      // Time.time at which the clip's position 0 plays (later than now while a delay runs)
        [NonSerialized] private float held;         // position kept while paused (negative: delay left) or stopped (where Play starts)
        [NonSerialized] private float oneShotUntil;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Math.Clamp(value, 0f, 1f); }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        private float Length => m_Clip != null ? m_Clip.length : 0f;
        /// <summary>
        /// The position is Time.time minus startAt; Unity's playback follows the audio clock, not
        /// Time.time.
        /// </summary>
        private float Raw => Time.time - startAt;

        private void Settle()
        {
            if (state == Playing && !m_Loop && Raw >= Length) { state = Stopped; held = 0f; }
        }

        public bool isPlaying
        {
            get { Settle(); return state == Playing || Time.time < oneShotUntil; }
        }

        public float time
        {
            get
            {
                Settle();
                if (state == Stopped) return held;
                float p = state == Paused ? held : Raw;
                if (p <= 0f) return 0f;
                float len = Length;
                if (m_Loop && len > 0f) return p % len;
                return Math.Min(p, len);
            }
            set
            {
                Settle();
                float v = Math.Max(0f, value);
                if (state == Playing) startAt = Time.time - v;
                else held = v;
            }
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            Settle();
            float from = state == Stopped ? held : 0f;
            startAt = Time.time + Math.Max(0f, delay) - from;
            held = 0f;
            state = Playing;
        }

        public void Stop()
        {
            state = Stopped;
            held = 0f;
            oneShotUntil = 0f;
        }

        public void Pause()
        {
            Settle();
            if (state != Playing) return;
            held = Raw;
            state = Paused;
        }

        public void UnPause()
        {
            if (state != Paused) return;
            startAt = Time.time - held;
            held = 0f;
            state = Playing;
        }
    }
}
