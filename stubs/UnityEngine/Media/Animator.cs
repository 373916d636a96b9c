// Stand-in for Unity's Animator and ParticleSystem (Unity engine, not here): parameters and play state remembered, nothing animates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        [SerializeField] private float m_Speed = 1f;
        [NonSerialized] private Dictionary<int, bool> bools;
        [NonSerialized] private Dictionary<int, int> ints;
        [NonSerialized] private Dictionary<int, float> floats;
        [NonSerialized] private int state;

        private Dictionary<int, bool> Bools => bools ??= new Dictionary<int, bool>();
        private Dictionary<int, int> Ints => ints ??= new Dictionary<int, int>();
        private Dictionary<int, float> Floats => floats ??= new Dictionary<int, float>();

        // FNV-1a: the same name gives the same hash on every run.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? string.Empty) h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        public float speed { get => m_Speed; set => m_Speed = value; }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => Bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Bools.TryGetValue(id, out var v) && v;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => Bools[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => Bools[id] = false;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => Ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => Ints.TryGetValue(id, out var v) ? v : 0;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => Floats[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => Floats.TryGetValue(id, out var v) ? v : 0f;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateNameHash;
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;

        public bool isPlaying => playing;
        public bool isPaused => paused;
        public bool isStopped => !playing && !paused;

        public void Play(bool withChildren = true) => Each(withChildren, p => { p.playing = true; p.paused = false; });
        public void Stop(bool withChildren = true) => Each(withChildren, p => { p.playing = false; p.paused = false; });
        public void Pause(bool withChildren = true) => Each(withChildren, p => { if (p.playing) { p.playing = false; p.paused = true; } });

        private void Each(bool withChildren, Action<ParticleSystem> act)
        {
            act(this);
            if (!withChildren) return;
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) act(p);
        }
    }
}
