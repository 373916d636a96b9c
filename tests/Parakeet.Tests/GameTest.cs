// The tests' start: a fresh stand-in player, its own data folder, and the host's start and commands, as the
// console program runs them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Parakeet.Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "parakeet-test-" + Guid.NewGuid().ToString("N"));
		readonly StringWriter output = new StringWriter();
		protected readonly Host host;

		protected GameTest()
		{
			PlayerLoop.Reset();
			FreshStatics(typeof(Jalvanor.Parakeet.App).Assembly);
			FreshStatics(typeof(JSONObject).Assembly);
			PlayerLoop.DataPath = dataPath;
			host = new Host(output);
		}

		// Starts the program (scene 0 unless another is named) and returns what it printed.
		protected string Start(params string[] args)
		{
			host.Start(args);
			return Take();
		}

		// Ends the program and starts it again on the same data folder (a new run: fresh statics, PlayerPrefs read back).
		protected string NewRun(params string[] args)
		{
			PlayerLoop.Reset();
			FreshStatics(typeof(Jalvanor.Parakeet.App).Assembly);
			FreshStatics(typeof(JSONObject).Assembly);
			PlayerLoop.DataPath = dataPath;
			return Start(args);
		}

		// Runs one console command and returns what it printed (the screen after it).
		protected string Do(string command)
		{
			host.Execute(command);
			return Take();
		}

		string Take()
		{
			string text = output.ToString();
			output.GetStringBuilder().Clear();
			return text;
		}

		// Each test is a new start of the program: the game's static fields get their first values again
		// (cleared, then the type's static initializer runs once more).
		static void FreshStatics(Assembly assembly)
		{
			foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (type.TypeInitializer == null)
					continue;
				DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				((Action)rerun.CreateDelegate(typeof(Action)))();
			}
		}

		protected static T Active<T>() where T : Component
		{
			return Host.Active<T>().FirstOrDefault();
		}

		// Players of these names, then the quiz in that category; when a type is named, the loop's counts of past questions
		// leave only that type to come (the category's first collection of it).
		protected static Player[] StartQuiz(int category, QuestionType only, params string[] names)
		{
			Player[] players = names.Select((name, i) => App.PlayerMgr.AddPlayer(name, i)).ToArray();
			App.PlayerMgr.InitializePlayerDoQuestionPercentages();
			if (only != QuestionType.NONE)
				foreach (QuestionType other in Enum.GetValues(typeof(QuestionType)))
					if (other != only) CategoryFlow.pastQuestionCount[other] = 100;
			App.Flow.StartCategory(App.Data.loadedCategories[category]);
			return players;
		}

		protected static bool Playing(string clipName)
		{
			return PlayerLoop.AllObjects().SelectMany(g => g.GetComponents<AudioSource>()).Any(a => a.isPlaying && a.clip != null && a.clip.name == clipName);
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
			try { Directory.Delete(dataPath, true); } catch (IOException) { }
		}
	}
}
