// The host's part of the start (the program that Unity would be): registers the game's scenes with the stand-in
// player in build order, loads the first one, runs the frame loop and reads commands from standard input,
// printing the screen after each. See the README for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only the writer and how many log lines were already printed; scenes, frames, input and
/// quitting all go through PlayerLoop and the other static classes.
/// </summary>
public class Host
{
	/// <summary>
	/// Seconds of play run after each command, except show, wait and quit; an unknown command
	/// returns before this runs.
	/// </summary>
	public const float Settle = 1f;
	readonly TextWriter output;
	/// <summary>
	/// Index into Debug.Lines of the first line Logs has not printed yet.
	/// </summary>
	int logSeen;

	public Host(TextWriter output) { this.output = output; }

	public static int Main(string[] args)
	{
		Host host = new Host(Console.Out);
		host.Start(args);
		string line;
		while (!PlayerLoop.Quitting && (line = Console.ReadLine()) != null)
			host.Execute(line);
		// At end of input without a quit, a quit is sent so the shutdown runs and its log lines
		// print.
		if (!PlayerLoop.Quitting) host.Execute("quit");
		return 0;
	}

	public void Start(string[] args)
	{
		string scene = null;
		// Arguments are read in pairs, so a trailing flag without a value is ignored; for example
		// "--seed 7 --scene Game" seeds Random with 7 and loads Game, while int.Parse throws on a
		// seed that is not a number.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--scene") scene = args[i + 1];
			else if (args[i] == "--data") PlayerLoop.DataPath = args[i + 1];
			else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
		}
		// All build scenes are registered before any is loaded; without --scene, the first build
		// scene loads.
		foreach (KeyValuePair<string, Action> s in Jalvanor.Parakeet.SceneSetup.BuildScenes) PlayerLoop.RegisterScene(s.Key, s.Value);
		PlayerLoop.LoadScene(scene ?? Jalvanor.Parakeet.SceneSetup.BuildScenes[0].Key);
		// Four seconds of frames let the first scene start before the first command is read.
		PlayerLoop.Run(4f);
		Logs();
	}

	public void Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without echo, settling or screen
		// output.
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		output.WriteLine("> " + line.Trim());
		// Everything after the first word, so names with spaces survive; "type Name Ann Lee" gives
		// "Name Ann Lee", and the typed text drops words[1] to leave "Ann Lee".
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
		bool settle = true;
		switch (words[0])
		{
			case "show": settle = false; break;
			case "tap": output.WriteLine(Tap(words.Skip(1).ToArray())); break;
			case "click":
				// Only a button with exactly this name that is also on screen is pressed, the
				// first one in object order.
				Button button = Active<Button>().FirstOrDefault(b => b.name == rest && ScreenPrinter.OnScreen(b.gameObject));
				if (button != null) button.Press(); else output.WriteLine("no active button " + rest);
				break;
			case "type":
				InputField field = Active<InputField>().FirstOrDefault(f => f.name == words[1]);
				if (field != null) field.Type(rest.Substring(words[1].Length).Trim()); else GUI.Type(words[1], rest.Substring(words[1].Length).Trim());
				break;
			case "touch": Input.SetTouches(words.Skip(1).Select(Point).ToArray()); break;
			case "release": Input.ReleaseTouches(); break;
			case "scan": case "lose":
				TrackableBehaviour target = TrackableBehaviour.FindByName(rest);
				if (target != null) target.SetStatus(words[0] == "scan" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
				else output.WriteLine("no target " + rest);
				break;
			case "gui": GUI.Press(rest); break;
			// The given seconds are parsed with the invariant culture, so "0.5" means half a
			// second, and they replace the settle run.
			case "wait": settle = false; PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
			case "pause": PlayerLoop.Pause(true); break;
			case "resume": PlayerLoop.Pause(false); break;
			// Quit prints the last log lines but no screen.
			case "quit": PlayerLoop.Quit(); Logs(); return;
			default: output.WriteLine("unknown command " + words[0]); return;
		}
		if (settle) PlayerLoop.Run(Settle);
		Logs();
		output.WriteLine(ScreenPrinter.Describe());
	}

	static Vector2 Point(string xy)
	{
		string[] p = xy.Split(',');
		// For example "120.5,300" becomes (120.5, 300); input without a comma throws.
		return new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
	}

	public static IEnumerable<T> Active<T>() where T : Component
	{
		// Tests only whether the object is active in the hierarchy, not whether the component is
		// enabled.
		return PlayerLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
	}

	// A press of the button on the screen wired to Component.Method (narrowed by a button name among the args), else, where no
	// button is wired to it, a direct call.
	string Tap(string[] args)
	{
		string[] target = args[0].Split('.');
		string[] rest = args.Skip(1).ToArray();
		// When further arguments follow, they must match the button's name or the stored call
		// argument; for example "tap RightOrWrong_Answer.OnTapButton true" selects Button_Yes.
		List<Button> wired = Active<Button>().Where(b => b.onClick.PersistentCalls.Any(c => c.target != null
			&& c.target.GetType().Name == target[0] && c.methodName == target[1]
			&& (rest.Length == 0 || rest.Contains(b.name) || rest.Contains(c.argument)))).ToList();
		List<Button> seen = wired.Where(b => ScreenPrinter.OnScreen(b.gameObject)).ToList();
		// Wired buttons that are all off screen give a message, but on-screen buttons that are
		// none interactable fall through to a direct call.
		Button button = seen.FirstOrDefault(b => b.interactable);
		if (button != null) { button.Press(); return "pressed " + button.name; }
		if (wired.Count > 0 && seen.Count == 0) return "no button of " + args[0] + " on the screen";
		MonoBehaviour component = Active<MonoBehaviour>().FirstOrDefault(m => m.GetType().Name == target[0] && m.isActiveAndEnabled);
		if (component == null) return "no active " + target[0];
		// Reflection returns the first public instance method with this name and argument count,
		// so same-count overloads are not told apart.
		MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == rest.Length);
		if (method == null) return "no method " + args[0] + " taking " + rest.Length + " arguments";
		object[] values = method.GetParameters().Select((p, i) => Value(rest[i], p.ParameterType)).ToArray();
		method.Invoke(component, values);
		return "called " + args[0];
	}

	static object Value(string text, Type type)
	{
		if (type == typeof(string)) return text;
		// Enum.Parse matches the name case-sensitively and throws on an unknown name.
		if (type.IsEnum) return Enum.Parse(type, text);
		// Gives the first active component with this object name and type, or null when there is
		// none.
		if (typeof(Component).IsAssignableFrom(type)) return Active<Component>().FirstOrDefault(c => c.name == text && type.IsInstanceOfType(c));
		// Any other type, such as int or float, is converted with the invariant culture, so "0.5"
		// becomes 0.5f.
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// The stand-in's notices (URLs opened, movies played) and the game's errors since the last command.
	void Logs()
	{
		// If Debug.Lines has shrunk below the mark, reading starts again at its first line.
		if (logSeen > Debug.Lines.Count) logSeen = 0;
		// Only errors, exceptions, OpenURL and PlayFullScreenMovie lines print, but every line
		// counts as seen.
		foreach (string l in Debug.Lines.Skip(logSeen))
			if (l.StartsWith("Error") || l.StartsWith("Exception") || l.Contains("OpenURL ") || l.Contains("PlayFullScreenMovie "))
				output.WriteLine("log: " + l);
		logSeen = Debug.Lines.Count;
	}
}
