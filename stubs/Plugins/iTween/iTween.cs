// Stand-in for the iTween plug-in (not here): each call adds an iTween component that tweens position, scale, rotation or a value on the simulated clock and calls its callbacks by name.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these seven ease types exist here, though the library has more; an easetype string
    /// naming any other makes Enum.Parse in Init throw.
    /// </summary>
    public enum EaseType
    {
        easeInOutSine = 14, easeOutExpo = 16, linear = 21, spring,
        easeOutBounce = 24, easeInBack = 26, easeOutBack
    }

    /// <summary>
    /// The library's plain loop type is absent here, so a looptype string of "loop" makes
    /// Enum.Parse in Init throw.
    /// </summary>
    public enum LoopType { none, pingPong = 2 }

    static readonly List<iTween> running = new List<iTween>();

    // "move", "scale", "rotate" or "value"; "to", "from" or "by"; arguments with lower-case keys.
    [System.NonSerialized] public string type;
    [System.NonSerialized] public string method;
    [System.NonSerialized] public Hashtable tweenArguments;

    Hashtable args;
    bool started, stopped, isLocal;
    float time, delay, elapsed;
    EaseType ease;
    LoopType loop;
    Vector3 v0, v1, vEnd;
    object from, to;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        // With an odd count the library logs this and returns null; here the pairs before the last
        // item are still returned.
        if (args.Length % 2 != 0) Debug.LogError("iTween.Hash: odd number of arguments");
        for (int k = 0; k + 1 < args.Length; k += 2) h[args[k]] = args[k + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", "to", args); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "move", "from", args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "move", "by", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", "to", args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", "to", Hash("scale", scale, "time", time)); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "scale", "from", args); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, "scale", "by", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", "to", args); }
    // "amount" (or x/y/z) of RotateBy counts whole turns: 0.5 is 180 degrees.
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", "by", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", "to", args); }

    public static void Stop()
    {
        foreach (var t in running.ToArray()) if (t != null) t.Kill();
        running.Clear();
    }

    public static void Stop(GameObject target) { Stop(target, false); }

    public static void Stop(GameObject target, bool includechildren)
    {
        if (target == null) return;
        var tweens = includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>();
        foreach (var t in tweens) t.Kill();
    }

    static void Launch(GameObject target, string type, string method, Hashtable args)
    {
        if (target == null) { Debug.LogWarning("iTween: no target for " + type + method); return; }
        var a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key is string s ? s.ToLowerInvariant() : e.Key] = e.Value;
        var tw = target.AddComponent<iTween>();
        tw.Init(type, method, a);
    }

    void Init(string type, string method, Hashtable a)
    {
        this.type = type; this.method = method; args = tweenArguments = a;
        // A speed argument, which the library turns into a time, is ignored here, so such a tween
        // runs for the default second.
        time = a.Contains("time") ? F(a["time"]) : 1f;
        delay = a.Contains("delay") ? F(a["delay"]) : 0f;
        isLocal = a.Contains("islocal") && (a["islocal"] is bool bl ? bl : System.Convert.ToBoolean(a["islocal"], CultureInfo.InvariantCulture));
        object e = a["easetype"];
        ease = e is EaseType et ? et : e is string es ? (EaseType)System.Enum.Parse(typeof(EaseType), es, true) : EaseType.easeOutExpo;
        object l = a["looptype"];
        loop = l is LoopType lt ? lt : l is string ls ? (LoopType)System.Enum.Parse(typeof(LoopType), ls, true) : LoopType.none;
        running.Add(this);
        // A From tween shows its start value at once, even while it waits for its delay.
        if (method == "from") { Capture(); Set(v0); }
    }

    void Capture()
    {
        if (type == "value") { from = args["from"]; to = args["to"]; return; }
        Vector3 cur = Current();
        string key = type == "move" ? "position" : type == "scale" ? "scale" : "rotation";
        if (method == "by")
        {
            Vector3 amt = ReadVector("amount", type == "scale" ? Vector3.one : Vector3.zero);
            v0 = cur;
            if (type == "move") v1 = new Vector3(cur.x + amt.x, cur.y + amt.y, cur.z + amt.z);
            else if (type == "scale") v1 = new Vector3(cur.x * amt.x, cur.y * amt.y, cur.z * amt.z);
            else v1 = new Vector3(cur.x + amt.x * 360f, cur.y + amt.y * 360f, cur.z + amt.z * 360f);
            vEnd = v1;
            return;
        }
        Vector3 other = ReadVector(key, cur);
        if (method == "to") { v0 = cur; v1 = other; } else { v0 = other; v1 = cur; }
        vEnd = v1;
        if (type == "rotate")
            v1 = new Vector3(v0.x + DeltaAngle(v0.x, v1.x), v0.y + DeltaAngle(v0.y, v1.y), v0.z + DeltaAngle(v0.z, v1.z));
    }

    Vector3 Current()
    {
        Transform t = transform;
        if (type == "move") return isLocal ? t.localPosition : t.position;
        if (type == "scale") return t.localScale;
        return isLocal ? t.localEulerAngles : t.eulerAngles;
    }

    void Set(Vector3 v)
    {
        Transform t = transform;
        if (type == "move") { if (isLocal) t.localPosition = v; else t.position = v; }
        else if (type == "scale") t.localScale = v;
        else if (isLocal) t.localEulerAngles = v;
        else t.eulerAngles = v;
    }

    Vector3 ReadVector(string key, Vector3 v)
    {
        object o = args[key];
        if (o is Vector3 v3) v = v3;
        else if (o is Vector2 v2) v = new Vector3(v2.x, v2.y, v.z);
        else if (o is GameObject go) o = go.transform;
        if (o is Transform tr) v = type == "move" ? (isLocal ? tr.localPosition : tr.position) : type == "scale" ? tr.localScale : (isLocal ? tr.localEulerAngles : tr.eulerAngles);
        if (args.Contains("x")) v.x = F(args["x"]);
        if (args.Contains("y")) v.y = F(args["y"]);
        if (args.Contains("z")) v.z = F(args["z"]);
        return v;
    }

    void Update()
    {
        if (stopped) return;
        if (args == null) { Kill(); return; } // a clone made by Instantiate carries no tween
        elapsed += Time.deltaTime;
        if (!started)
        {
            if (elapsed < delay) return;
            started = true;
            if (method != "from") Capture();
            if (type != "value")
                foreach (var other in GetComponents<iTween>())
                    if (other != this && other.started && !other.stopped && other.type == type) other.Kill();
            Callback("onstart", null);
            if (stopped) return;
        }
        float p = time <= 0f ? 1f : (elapsed - delay) / time;
        if (p < 1f) { Apply(Ease(ease, p), false); return; }
        if (loop == LoopType.none)
        {
            Apply(1f, true);
            Kill();
            Callback("oncomplete", null);
            return;
        }
        Apply(1f, loop == LoopType.pingPong);
        elapsed = time <= 0f ? delay : delay + (elapsed - delay) % time;
        if (loop == LoopType.pingPong)
        {
            Vector3 t = v0; v0 = v1; v1 = t; vEnd = v1;
            object o = from; from = to; to = o;
        }
    }

    void Apply(float p, bool exact)
    {
        if (type == "value") { Callback("onupdate", exact ? Lerp(to, to, 1f) : Lerp(from, to, p)); return; }
        Set(exact ? vEnd : new Vector3(v0.x + (v1.x - v0.x) * p, v0.y + (v1.y - v0.y) * p, v0.z + (v1.z - v0.z) * p));
        Callback("onupdate", null);
    }

    static object Lerp(object a, object b, float p)
    {
        if (a is Vector3 a3 && b is Vector3 b3) return new Vector3(a3.x + (b3.x - a3.x) * p, a3.y + (b3.y - a3.y) * p, a3.z + (b3.z - a3.z) * p);
        if (a is Vector2 a2 && b is Vector2 b2) return new Vector2(a2.x + (b2.x - a2.x) * p, a2.y + (b2.y - a2.y) * p);
        if (a is Color ac && b is Color bc) return new Color(ac.r + (bc.r - ac.r) * p, ac.g + (bc.g - ac.g) * p, ac.b + (bc.b - ac.b) * p, ac.a + (bc.a - ac.a) * p);
        if (a is Rect ar && b is Rect br) return new Rect(ar.x + (br.x - ar.x) * p, ar.y + (br.y - ar.y) * p, ar.width + (br.width - ar.width) * p, ar.height + (br.height - ar.height) * p);
        float fa = F(a), fb = F(b);
        return fa + (fb - fa) * p;
    }

    void Callback(string key, object value)
    {
        object m = args[key];
        if (m == null) return;
        object t = args[key + "target"];
        GameObject target = t is GameObject g ? g : t is Component c ? c.gameObject : gameObject;
        object param = type == "value" && key == "onupdate" ? value : args[key + "params"];
        if (m is string name) { if (target != null) target.SendMessage(name, param); }
        else if (m is System.Delegate d) d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : new[] { param });
    }

    void Kill()
    {
        if (stopped) return;
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    void OnDestroy() { stopped = true; running.Remove(this); }

    static float DeltaAngle(float a, float b) { float d = ((b - a) % 360f + 540f) % 360f - 180f; return d; }

    static float F(object o) { return o is float v ? v : o == null ? 0f : System.Convert.ToSingle(o, CultureInfo.InvariantCulture); }

    static float Ease(EaseType e, float t)
    {
        if (e == EaseType.linear) return t;
        // This spring curve is not the library's, which is sine-based; here t = 1 gives 1 + e^-6,
        // about 1.0025, though the last frame sets the exact end value through vEnd.
        if (e == EaseType.spring) return 1f - System.MathF.Exp(-6f * t) * System.MathF.Cos(3f * System.MathF.PI * t);
        string name = e.ToString();
        if (name.StartsWith("easeInOut")) { string fam = name.Substring(9); return t < 0.5f ? In(fam, 2f * t) / 2f : 1f - In(fam, 2f - 2f * t) / 2f; }
        if (name.StartsWith("easeIn")) return In(name.Substring(6), t);
        return 1f - In(name.Substring(7), 1f - t);
    }

    // The ease-in curve of each family; ease-out and ease-in-out are built from it.
    static float In(string family, float t)
    {
        switch (family)
        {
            case "Sine": return 1f - System.MathF.Cos(t * System.MathF.PI / 2f);
            // At t = 0 this gives 0, where the library's formula gives 2^-10, about 0.001; so
            // easeOutExpo reaches exactly 1 here, not 1 - 2^-10.
            case "Expo": return t <= 0f ? 0f : System.MathF.Pow(2f, 10f * (t - 1f));
            case "Back": return t * t * (2.70158f * t - 1.70158f);
            case "Bounce": return 1f - BounceOut(1f - t);
            default: return t;
        }
    }

    static float BounceOut(float t)
    {
        const float k = 7.5625f, d = 2.75f;
        if (t < 1f / d) return k * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
        t -= 2.625f / d; return k * t * t + 0.984375f;
    }
}
