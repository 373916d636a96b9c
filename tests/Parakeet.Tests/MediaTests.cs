// Audio and video questions: the connectivity check, the download through the cache, the local questions offline,
// and the ways out of a failed download or a lost network (the no-internet popup).
using System;
using System.IO;
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;
using Xunit;

namespace Parakeet.Tests
{
	/// <summary>
	/// IDisposable is implemented explicitly, so its Dispose stops the server and clears the host
	/// map. The Dispose called inside it is then the inherited one.
	/// </summary>
	public class MediaTests : GameTest, IDisposable
	{
		// The media server's folder: the probe's page and each online fragment and clip (the fragments are the local WAVs).
		string Media()
		{
			// The folders mirror the request paths the tests count, such as
			// /media/audio/<resource>.mp3.
			string dir = Path.Combine(dataPath, "server");
			Directory.CreateDirectory(Path.Combine(dir, "media", "audio"));
			Directory.CreateDirectory(Path.Combine(dir, "media", "video"));
			File.WriteAllText(Path.Combine(dir, "index.html"), "ok");
			for (int i = 1; i <= 3; i++)
			{
				// The audio served is WAV data under an .mp3 name. The clips are empty because the
				// tests check only the movie path passed and the request counts.
				File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "LocalAudio", "local_fragment" + i + ".wav"), Path.Combine(dir, "media", "audio", "fragment" + i + ".mp3"));
				File.WriteAllText(Path.Combine(dir, "media", "video", "clip" + i + ".mp4"), "");
			}
			return dir;
		}

		// The game with the media server running, two players and a category of one media collection; online, the probe's
		// and the media's hosts go to the server and a first check finds the network before the question is chosen.
		Question Ask(QuestionType type, bool online)
		{
			// The port must be stored before Hosts is built on the next line.
			port = MediaServer.Start(Media());
			// With an empty map, the check below finds no network, as the assertion then requires.
			// Dispose passes null instead.
			WWW.SetHostMap(online ? Hosts() : "");
			// The question counts are shared through CategoryFlow across tests, so each call
			// starts them from the same values.
			CategoryFlow.pastQuestionCount.Clear();
			CategoryFlow.pastQuestionCount[QuestionType.MultipleText] = 1;
			Start();
			Do("wait 3");
			App.PlayerMgr.AddPlayer("Ann", 0);
			App.PlayerMgr.AddPlayer("Bob", 1);
			// Shares are set once both players exist.
			App.PlayerMgr.InitializePlayerDoQuestionPercentages();
			ConnectivityManager.Singleton.CheckForInternetConnectionAsync();
			// The check is asynchronous, so 0.1 seconds pass before its result is read.
			Do("wait 0.1");
			Assert.Equal(online, ConnectivityManager.Singleton.Connectivity);
			Category all = App.Data.loadedCategories[0];
			// FindAll returns a new list, so the loaded category keeps all its collections while
			// the flow gets only those of the given type.
			App.Flow.StartCategory(new Category { name = all.name, questionCollections = all.questionCollections.FindAll(c => c.Type == type) });
			Do("wait 2");
			return App.Flow.Question.question;
		}

		/// <summary>
		/// Set by Ask and read by Hosts. Until Ask runs it is 0.
		/// </summary>
		int port;
		/// <summary>
		/// Sends both the probe's host and the media host to the local server, so the connectivity
		/// check and the downloads both reach it.
		/// </summary>
		string Hosts() { return "www.google.com=127.0.0.1:" + port + ",media.example=127.0.0.1:" + port; }

		/// <summary>
		/// Counts requests for one exact path. A count that stays at 1 shows a later play came from
		/// the cache.
		/// </summary>
		static int Requests(string path)
		{
			return MediaServer.Requests.Count(r => r.Path == path);
		}

		[Fact]
		public void AnAudioQuestionDownloadsItsFragmentPlaysItFromTheCacheWithTheMusicMutedThenAsks()
		{
			Question question = Ask(QuestionType.MultipleAudio, true);
			string path = "/media/audio/" + question.resource + ".mp3";
			// The cache file's name is the hashed path of the full URL with 1, without extension.
			// This is the name Playing is checked against.
			string cached = Path.GetFileNameWithoutExtension(SharedCachingManager.GetHashedCachePath(App.Backend.GetFullResourceURL(AssetType.Audio, question.resource), 1));
			Assert.False(question.IsLocal);
			// The fragment was already fetched once while the question loaded, before any tap.
			Assert.Equal(1, Requests(path));

			Do("tap MultipleAudio_AudioPlayer.ListenTo");
			Assert.True(Playing(cached));
			Assert.True(Audio.Singleton.Music.Muted);
			Assert.Equal(1, Requests(path));

			string screen = Do("tap MultipleAudio_AudioPlayer.GoToQuestion");
			Assert.Contains("MultipleText_Question", screen);
			Assert.Contains(question.content, screen);
			// Going to the question stops the fragment and unmutes the music again.
			Assert.False(Playing(cached));
			Assert.False(Audio.Singleton.Music.Muted);
		}

		[Fact]
		public void AVideoQuestionDownloadsItsClipPlaysItThenReplaysItFromTheCache()
		{
			Question question = Ask(QuestionType.MultipleVideo, true);
			string url = App.Backend.GetFullResourceURL(AssetType.Video, question.resource);
			// The movie command must carry the cached path, not the URL.
			string movie = "PlayFullScreenMovie " + SharedCachingManager.GetHashedCachePath(url, 1);

			string screen = Do("tap MultipleVideo_VideoPlayer.OnTap_Play");
			Assert.Contains(movie, screen);
			Assert.Contains("Button_ReplayVideo", screen);
			Assert.Equal(1, Requests("/media/video/" + question.resource + ".mp4"));

			Assert.Contains(movie, Do("tap MultipleVideo_VideoPlayer.OnTap_Replay"));
			// Replaying makes no second request.
			Assert.Equal(1, Requests("/media/video/" + question.resource + ".mp4"));

			Assert.Contains("MultipleText_Question", Do("tap MultipleVideo_VideoPlayer.OnTap_ToQuestion"));
		}

		// A new download while the fragment plays leaves no fragment that the screen's stop cannot reach.
		[Fact]
		public void ADownloadStartedWhileTheFragmentPlaysLeavesItStoppable()
		{
			Question question = Ask(QuestionType.MultipleAudio, true);
			string url = App.Backend.GetFullResourceURL(AssetType.Audio, question.resource);
			string cached = Path.GetFileNameWithoutExtension(SharedCachingManager.GetHashedCachePath(url, 1));
			Do("tap MultipleAudio_AudioPlayer.ListenTo");
			Assert.True(Playing(cached));

			// Starts a second download of the same URL while the fragment is playing.
			AudioManager.Singleton.DownloadFromURL(url, 1);
			Do("tap MultipleAudio_AudioPlayer.GoToQuestion");
			Assert.False(Playing(cached));
		}

		// Back while a clip downloads: the download stops, and no movie plays when it would have ended.
		[Fact]
		public void BackDuringAVideoDownloadPlaysNoMovie()
		{
			Question question = Ask(QuestionType.MultipleVideo, true);
			// Play is called directly to start the download, and the back message is sent before
			// it can finish. The one-second wait covers the time it would have ended.
			VideoManager.Singleton.Play(App.Backend.GetFullResourceURL(AssetType.Video, question.resource), 1);
			VideoManager.Singleton.gameObject.SendMessage("OnBackButtonTapped");

			Assert.DoesNotContain("PlayFullScreenMovie", Do("wait 1"));
			Assert.False(VideoManager.Singleton.bDownloading);
		}

		[Fact]
		public void OfflineAnAudioQuestionPlaysALocalFragmentAndItsFailedDownloadOffersSkip()
		{
			Question question = Ask(QuestionType.MultipleAudio, false);
			Assert.True(question.IsLocal);

			Do("tap MultipleAudio_AudioPlayer.ListenTo");
			// The local fragment's name is the resource without ".mp3".
			Assert.True(Playing(question.resource.Replace(".mp3", "")));
			// No request reached the server at all.
			Assert.Empty(MediaServer.Requests);

			// The skip button is absent after 5 seconds and present by 8.
			Assert.DoesNotContain("    Button [Button]", Do("wait 5"));
			Assert.Contains("    Button [Button]", Do("wait 3"));
			QuestionFlow flow = App.Flow.Question;
			Assert.Contains("pressed Button", Do("tap MultipleAudio_AudioPlayer.SkipQuestion Button"));
			// Skipping starts a new question flow at its first screen.
			Assert.NotSame(flow, App.Flow.Question);
			Assert.Equal(0, App.Flow.Question.currentScreenTypeIndex);
		}

		[Fact]
		public void OfflineTheAnswerScreensReplayPlaysTheLocalFragment()
		{
			Question question = Ask(QuestionType.MultipleAudio, false);
			string fragment = question.resource.Replace(".mp3", "");
			Do("tap MultipleAudio_AudioPlayer.ListenTo");
			Do("tap MultipleAudio_AudioPlayer.GoToQuestion");
			// The first two card patterns answer for Ann and Bob in turn.
			Do("touch 780,250 480,325 680,400 480,475 780,550"); Do("release");
			Do("touch 776,250 576,310 496,400 576,490 776,550"); Do("release");
			// After nine seconds the answer screen offers replay, and nothing is playing yet.
			Assert.Contains("Button_Replay", Do("wait 9"));
			Assert.False(Playing(fragment));

			Do("tap MultipleText_Answer.OnReplayButton");
			Assert.True(Playing(fragment));
		}

		[Fact]
		public void OfflineAVideoQuestionPlaysALocalMovie()
		{
			Question question = Ask(QuestionType.MultipleVideo, false);
			Assert.True(question.IsLocal);

			string screen = Do("tap MultipleVideo_VideoPlayer.OnTap_Play");
			Assert.Contains("PlayFullScreenMovie " + Path.Combine(Application.streamingAssetsPath, "LocalMovies", question.resource), screen);
			Assert.Contains("Button_ToQuestion", screen);
		}

		[Fact]
		public void ANetworkLostBeforePlayShowsTheNoInternetPopupWhoseButtonSkipsToAQuestionThatPlaysItsOwnFragment()
		{
			Question question = Ask(QuestionType.MultipleAudio, true);
			// The network is lost after the question was chosen but before play.
			WWW.SetHostMap("");

			string screen = Do("tap MultipleAudio_AudioPlayer.ListenTo");
			Assert.False(ConnectivityManager.Singleton.Connectivity);
			Assert.Contains("No internet", screen);
			Assert.False(AudioManager.Singleton.isPlaying());

			// The map is restored and the check rerun before the popup button is clicked, so the
			// next question's fragment can download.
			WWW.SetHostMap(Hosts());
			ConnectivityManager.Singleton.CheckForInternetConnectionAsync();
			Do("click PopupButton(Clone)");
			Question next = App.Flow.Question.question;
			Assert.NotEqual(question.resource, next.resource);
			Do("wait 2");
			Do("tap MultipleAudio_AudioPlayer.ListenTo");
			Assert.True(Playing(Path.GetFileNameWithoutExtension(SharedCachingManager.GetHashedCachePath(App.Backend.GetFullResourceURL(AssetType.Audio, next.resource), 1))));
		}

		void IDisposable.Dispose()
		{
			MediaServer.Stop();
			WWW.SetHostMap(null);
			Dispose();
		}
	}
}
