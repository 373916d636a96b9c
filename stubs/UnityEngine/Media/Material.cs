// Stand-in for Unity's Material and Shader (Unity engine, not here): properties kept as state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }

        public bool SetPass(int pass) => true;
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        internal Shader() { }

        public static Shader Find(string name)
        {
            name = name ?? string.Empty;
            // Any name gives a cached shader; Unity's Shader.Find returns null for a shader it
            // cannot find.
            if (!found.TryGetValue(name, out var s) || s == null)
                found[name] = s = new Shader { name = name };
            return s;
        }
    }
}
