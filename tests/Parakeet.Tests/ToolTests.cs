// The developer tools (touch-code training suite, question-bank dump), the backend calls and analytics.
using System;
using System.IO;
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Backend;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Input.TouchCodeInHouse;
using UnityEngine;
using Xunit;

namespace Parakeet.Tests
{
	public class ToolTests : GameTest, IDisposable
	{
		const string Card1 = "400,300 450,300 500,300 400,350 400,400";
		const string Card2 = "400,300 500,300 450,350 400,400 500,400";

		// A restart within a test: a new process starts without the shared config and touch-code controller.
		class Statics : TouchCode
		{
			public static void Clear() { _controller = null; ConfigStatics.Clear(); }
		}

		class ConfigStatics : Config
		{
			public static void Clear() { instance = null; }
		}

		void IDisposable.Dispose()
		{
			WWW.SetHostMap(null);
			MediaServer.Stop();
			Dispose();
		}

		void Train(string name, string points)
		{
			Do("type Example " + name);
			Do("touch " + points);
			Do("gui New example " + name + ", #p 5");
			Do("release");
		}

		[Fact]
		public void TrainingSuiteSavesExamplesThatTheNextRunRecognises()
		{
			Start("--scene", "testscene");
			Assert.Equal(TouchCodeTrainingSuite.Mode.Training, Active<TouchCodeTrainingSuite>().currentMode);
			Train("card1", Card1);
			Train("card2", Card2);
			Do("gui Save examples");
			Assert.Contains("\"card2\"", PlayerPrefs.GetString("PlayerDataStore"));

			PlayerLoop.Reset();
			Statics.Clear();
			PlayerLoop.DataPath = dataPath;
			Start("--scene", "testscene");
			TouchCodeTrainingSuite suite = Active<TouchCodeTrainingSuite>();
			Assert.Equal(TouchCodeTrainingSuite.Mode.Recognition, suite.currentMode);
			Assert.Contains("card1_Bottom", Do("show"));
			Do("touch " + Card2);
			Assert.StartsWith("card2_Bottom @ 0.9", suite.lastRecognized);
			Do("release");
			Do("touch " + Card1);
			Assert.StartsWith("card1_Bottom @ 0.9", suite.lastRecognized);
		}

		// Touches of fewer than five points keep the last five markers; seven points, one of them near two
		// others, are cut to five.
		[Fact]
		public void TrainingKeepsFiveMarkersAndFivePoints()
		{
			Start("--scene", "testscene");
			Do("touch 100,100 200,200 300,300");
			Assert.Equal(5, Host.Active<TouchDebugVisualizer>().Count(v => v.keep));
			Do("touch 400,300 420,300 440,300 600,300 400,500 600,500 800,400");
			Assert.Equal(5, Active<TouchCodeTrainingSuite>().currentPoints.Count);
		}

		[Fact]
		public void SaveTestingDumpsTheLoadedBankToTheUserData()
		{
			Start();
			new GameObject("SaveTesting").AddComponent<SaveTesting>();
			Do("wait 1");

			JSONObject dump = new JSONObject(PlayerPrefs.GetString("PlayerDataStore"));
			Assert.Equal("0.1", dump.GetField("DataFormatVersion").str);
			Assert.Equal(App.Data.loadedCategories.Count, dump.GetField("Categories").list.Count);
		}

		// The backend posts to its server (the stand-in, reached through the host map, never the fixed address).
		[Fact]
		public void BackendQuestionDataComesFromTheServer()
		{
			ParakeetBackendObject call = CallQuestionData("{\"Categories\":[]}");

			Assert.Equal(ResultType.Success, call.stateResult);
			Assert.Equal("{\"Categories\":[]}", call.text);
			MediaServer.Request post = Assert.Single(MediaServer.Requests);
			Assert.Equal("POST /services/data/select 200", post.ToString());
			Assert.Equal("dev", post.Form["directory"]);
			Assert.Equal("Data.json", post.Form["file"]);
		}

		// A "ServerError" answer or a failed request: onError with the message, tracked as Error/ServerError.
		[Theory]
		[InlineData("{\"ServerError\":\"No data for dev\"}", "No data for dev")]
		[InlineData(null, "404 Not Found")]
		public void BackendErrorsReachOnErrorAndAnalytics(string answer, string error)
		{
			ParakeetBackendObject call = CallQuestionData(answer);

			Assert.Equal(ResultType.Error, call.stateResult);
			Assert.Equal(error, call.error);
			Assert.Contains("Log: EasyAnalytics event Error | ServerError | " + error + " | 0", Debug.Lines);
		}

		ParakeetBackendObject CallQuestionData(string answer)
		{
			string folder = Path.Combine(dataPath, "server");
			Directory.CreateDirectory(Path.Combine(folder, "services/data/dev"));
			if (answer != null)
				File.WriteAllText(Path.Combine(folder, "services/data/dev/Data.json"), answer);
			WWW.SetHostMap("203.0.113.10:8080=127.0.0.1:" + MediaServer.Start(folder));
			Start("--scene", "testscene");

			ParakeetBackendObject call = App.Backend.GetQuestionData();
			ParakeetBackendObject ended = null;
			call.onComplete += o => ended = o;
			Do("wait 1");
			Assert.Same(call, ended);
			return call;
		}

		// A support mail goes over https (the host map takes it to the stand-in), with no game state when none is given.
		[Fact]
		public void ASupportMailGoesOverHttpsWithItsFields()
		{
			WWW.SetHostMap("203.0.113.10:8080=127.0.0.1:" + MediaServer.Start(dataPath));
			Start("--scene", "testscene");

			ParakeetBackendObject call = App.Backend.SendSupportMail("1", "Ann", "ann@example.com", "Hello");
			Do("wait 1");
			Assert.Equal(ResultType.Success, call.stateResult);
			Assert.StartsWith("https://", call.endpoint);
			MediaServer.Request post = Assert.Single(MediaServer.Requests);
			Assert.Equal("POST /services/support/mail 200", post.ToString());
			Assert.Equal("Ann|ann@example.com|Hello|", string.Join("|", post.Form["name"], post.Form["emailaddress"], post.Form["message"], post.Form["gamestate"]));
		}

		// A backend set live after it was made (as the inspector does) asks the live servers, without the dev folder.
		[Fact]
		public void ABackendSetLiveUsesTheLiveServers()
		{
			string folder = Path.Combine(dataPath, "server");
			Directory.CreateDirectory(Path.Combine(folder, "services/data"));
			File.WriteAllText(Path.Combine(folder, "services/data/Data.json"), "{}");
			WWW.SetHostMap("live.example=127.0.0.1:" + MediaServer.Start(folder));
			Start("--scene", "testscene");
			App.Backend.live = true;
			App.Backend.live_baseURL = "https://live.example/services/";
			App.Backend.live_baseURLData = "https://live.example/media/";

			ParakeetBackendObject call = App.Backend.GetQuestionData();
			Do("wait 1");
			Assert.Equal("{}", call.text);
			Assert.Equal("https://live.example/media/audio/song.mp3", App.Backend.GetFullResourceURL(AssetType.Audio, "song"));
		}

		[Fact]
		public void AnalyticsTracksTheStartScreensAndLoggedErrors()
		{
			Start();
			Debug.LogError("Broken\tthing");

			Assert.Contains("Log: EasyAnalytics tracker UA-00000000-0 debug=False", Debug.Lines);
			Assert.Contains("Log: EasyAnalytics event App | Started | LinuxPlayer | 0", Debug.Lines);
			Assert.Contains("Log: EasyAnalytics view MainMenu", Debug.Lines);
			Assert.Contains("Log: EasyAnalytics event Error | RuntimeError | Broken-thing@ | 0", Debug.Lines);
		}
	}
}
