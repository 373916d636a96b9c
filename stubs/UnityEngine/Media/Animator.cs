// Stand-in for Unity's Animator and ParticleSystem (Unity engine, not here): parameters remembered, nothing animates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<int, bool> bools;

        private Dictionary<int, bool> Bools => bools ??= new Dictionary<int, bool>();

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

        public void SetBool(int id, bool value) => Bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => Bools.TryGetValue(id, out var v) && v;
    }

    public sealed class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) { }
        public void Stop(bool withChildren = true) { }
    }
}
