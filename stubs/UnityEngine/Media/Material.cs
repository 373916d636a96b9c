// Stand-in for Unity's Material and Shader (Unity engine, not here): properties kept as state, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }

        public bool SetPass(int pass) => true;
        public bool HasProperty(string propertyName) => props.ContainsKey(propertyName);
        public void SetColor(string propertyName, Color value) => props[propertyName] = value;
        public Color GetColor(string propertyName) => props.TryGetValue(propertyName, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string propertyName, float value) => props[propertyName] = value;
        public float GetFloat(string propertyName) => props.TryGetValue(propertyName, out var v) && v is float f ? f : 0f;
        public void SetTexture(string propertyName, Texture value) => props[propertyName] = value;
        public Texture GetTexture(string propertyName) => props.TryGetValue(propertyName, out var v) ? v as Texture : null;
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        internal Shader() { }

        public static Shader Find(string name)
        {
            name = name ?? string.Empty;
            if (!found.TryGetValue(name, out var s) || s == null)
                found[name] = s = new Shader { name = name };
            return s;
        }
    }
}
