/*
 * The Game scene's audio and video question screens and the connectivity check. The screens hold the children their
 * Awake looks up by name, with the fields set to them; skip buttons call ScreenRenderer.SkipQuestion. AudioManager and
 * VideoManager sit on the scene's AudioClips object (SceneSetup.cs); ConnectivityManager makes its own object when
 * first asked, so the scene holds none.
 */
using System.Collections.Generic;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		private static IEnumerable<ScreenRenderer> MediaScreens()
		{
			MultipleAudio_AudioPlayer audio = Screen<MultipleAudio_AudioPlayer>(ScreenType.MultipleAudio_AudioPlayer);
			audio.gameObject.AddComponent<Animator>();
			Transform panel = Node(audio.transform, "Audio").transform;
			audio.text = Text(panel, "Text");
			audio.timerBar_Background = Node(panel, "Time_Background", typeof(Image)).GetComponent<RectTransform>();
			audio.timerBar_Background.sizeDelta = new Vector2(600f, 20f);
			audio.timerBar = Node(panel, "Time_Foreground", typeof(Image)).GetComponent<RectTransform>();
			audio.timerBar.sizeDelta = new Vector2(20f, 20f);
			audio.playButton = Button(panel, "Button_Play", audio, "Play", null);
			audio.pauseButton = Button(panel, "Button_Pause", audio, "Pause", null);
			audio.replayButton = Button(panel, "Button_Replay", audio, "Replay", null);
			audio.skipQuestionButton = Button(panel, "Button", audio, "SkipQuestion", null);
			audio.listenToButton = Button(audio.transform, "Button_ListenTo", audio, "ListenTo", "audio.listento");
			Button(audio.transform, "Button_ToQuestion", audio, "GoToQuestion", null);
			Animate(audio, Vector3.down * 1000f);
			yield return audio;

			MultipleVideo_VideoPlayer video = Screen<MultipleVideo_VideoPlayer>(ScreenType.MultipleVideo_VideoPlayer);
			video.gameObject.AddComponent<Animator>();
			panel = Node(video.transform, "Video").transform;
			video.text = Text(panel, "Text");
			video.loadingIndicator = Node(panel, "LoadingIndicator", typeof(Image)).GetComponent<Image>();
			video.skipQuestionButton = Button(panel, "Button", video, "SkipQuestion", null);
			video.playButton = Button(video.transform, "Button_PlayVideo", video, "OnTap_Play", "video.watch");
			video.replayButton = Button(video.transform, "Button_ReplayVideo", video, "OnTap_Replay", "video.replay");
			video.questionButton = Button(video.transform, "Button_ToQuestion", video, "OnTap_ToQuestion", null);
			Animate(video, Vector3.down * 1000f);
			yield return video;
		}

		private static void MediaClips(AudioClipsUtil clips)
		{
			clips.AudioFragmentClips = new[] { Clip("Audio/VoiceOver") };
			clips.VideoFragmentClips = new[] { Clip("Audio/VoiceOver") };
		}
	}
}
