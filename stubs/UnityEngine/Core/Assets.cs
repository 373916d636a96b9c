// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and PlayerPrefs (Unity engine, not here):
// assets are read from the Resources folder beside the program; PlayerPrefs are kept in a file in the data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Resources.Load matches a file by its name without extension and caches the result per path
	/// and type; PlayerPrefs keeps all values as strings in one JSON file.
	/// </summary>
	public sealed class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FileFor(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
		}

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			if (cache.TryGetValue(key, out Object hit) && hit) return hit;
			Object result = Read(path, type, FileFor(path));
			if (result != null) { result.name = Path.GetFileName(path); cache[key] = result; }
			return result;
		}

		static Object Read(string path, Type type, string file)
		{
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			// Pixels are never read: a blank Sprite or a 2x2 Texture2D comes back, and a .png
			// loaded with no type gives a Sprite, where Unity gives a Texture2D.
			if (type == typeof(Sprite) || (type == null && ext == ".png")) return new Sprite();
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2);
			if (type == typeof(AudioClip) || (type == null && ext == ".wav")) return AudioClip.FromWav(Path.GetFileName(path), File.ReadAllBytes(file));
			if (ext == ".prefab" && (type == null || type == typeof(GameObject))) return PlayerLoop.PrefabFromFile(Path.GetFileName(path), File.ReadAllLines(file));
			// ScriptableObject data is read as JSON keyed by field name, unlike Unity's serialized
			// asset files.
			if (type != null && typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) Fill(so, doc.RootElement);
				return so;
			}
			if (type == null || type == typeof(TextAsset) || type == typeof(Object))
				return new TextAsset(File.ReadAllText(file)) { bytes = File.ReadAllBytes(file) };
			return null;
		}

		// Fills the serialized fields of an object from a JSON object of the same field names (the asset's data).
		static void Fill(object target, JsonElement json)
		{
			for (Type t = target.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (json.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(target, Convert(v, f.FieldType));
		}
		static object Convert(JsonElement v, Type t)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t);
			if (typeof(Object).IsAssignableFrom(t)) return v.ValueKind == JsonValueKind.String ? Load(v.GetString(), t) : null;
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
				foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, e));
				if (!t.IsArray) return list;
				Array a = Array.CreateInstance(e, list.Count); list.CopyTo(a, 0); return a;
			}
			object o = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (v.TryGetProperty(f.Name, out JsonElement fv)) f.SetValue(o, Convert(fv, f.FieldType));
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
		internal static void Clear() { cache.Clear(); }
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(PlayerLoop.DataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		/// <summary>
		/// Every set writes the file at once, whereas Unity writes on Save or on quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

		public static void Save() { Directory.CreateDirectory(PlayerLoop.DataPath); File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		/// <summary>
		/// Values stay strings, so GetInt and GetFloat parse whatever SetString stored; Unity gives
		/// the default for a key stored as another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(Get(key), out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
		}
		internal static void Forget() { values = null; }
	}
}
