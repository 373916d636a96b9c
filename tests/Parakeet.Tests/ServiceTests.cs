/*
 * Exercises shared game services inside a simulated player loop: a coroutine started through the
 * singleton, a localized label, two audio channels and the slide-in animation of a screen. Each
 * test advances time with PlayerLoop.Run and checks state between runs, so what it asserts is how
 * the service behaves across frames, not what a single call returns.
 */
using System.Collections;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.UI;
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Parakeet.Tests
{
	public class ServiceTests : GameTest
	{
		int ticks;

		/// <summary>
		/// Adds one to ticks each time it is resumed and never finishes by itself, so ticks counts
		/// the frames it ran and only StopRoutine can end it.
		/// </summary>
		IEnumerator Counting()
		{
			while (true)
			{
				ticks++;
				yield return null;
			}
		}

		[Fact]
		public void ASharedRoutineRunsAcrossFramesUntilStopped()
		{
			ICoroutineHandle handle = Coroutines.Singleton.StartRoutine(Counting());
			PlayerLoop.Run(0.5f);
			Assert.True(handle.Running);
			// A range, not an exact count, so the test does not fix how many frames fit in half a
			// second.
			Assert.InRange(ticks, 10, 20);

			handle.StopRoutine();
			// Read after StopRoutine, so an unchanged count after another half second shows the
			// routine was not resumed again.
			int stoppedAt = ticks;
			PlayerLoop.Run(0.5f);
			Assert.False(handle.Running);
			Assert.Equal(stoppedAt, ticks);
		}

		[Fact]
		public void LocalizedTextShowsTheTableTextOrTheUnknownKey()
		{
			GameObject go = new GameObject("Label", typeof(RectTransform));
			Text text = go.AddComponent<Text>();
			LocalizedText localized = go.AddComponent<LocalizedText>();

			// The Text updates as soon as the key is set, without running a frame, and a key not
			// found in the table is shown as itself.
			localized.LocalizedCustomText = "error.title.categoriesNotFound";
			Assert.Equal("No questions", text.text);
			localized.LocalizedCustomText = "no.such.key";
			Assert.Equal("no.such.key", text.text);
		}

		[Fact]
		public void AClipStopsAfterItsLengthUnlessItLoops()
		{
			// Base settings are set before Play so that looping is off for effects and on for
			// music.
			Audio.Singleton.SFX.BaseTrackSettings = new AudioTrackSettings().Loop(false).Volume(1f);
			Audio.Singleton.Music.BaseTrackSettings = new AudioTrackSettings().Loop(true).Volume(1f);
			AudioTrack button = (AudioTrack)Audio.Singleton.SFX.Play("Audio/Button");
			AudioTrack music = (AudioTrack)Audio.Singleton.Music.Play("Audio/Main_Background");
			PlayerLoop.Run(0.2f);
			Assert.True(button.Playing);

			// After 0.2 s plus a full clip length, the non-looping button clip has passed its end,
			// while the music is still playing after its own length because it loops.
			PlayerLoop.Run(button.Source.clip.length);
			Assert.False(button.Playing);
			PlayerLoop.Run(music.Source.clip.length);
			Assert.True(music.Playing);
		}

		[Fact]
		public void AScreenSlidesFromOffScreenToItsPlace()
		{
			Start();
			ScreenRenderer menu = App.UI.ScreenFactory.CreateScreen(ScreenType.ErrorMessage);
			menu.Show();
			Assert.Equal(menu.AnimationComp.OffscreenPositions[0], menu.transform.localPosition);

			// Half the duration leaves the screen between its places, and 1.5 durations in total
			// must land it exactly in place with the iTween component removed.
			PlayerLoop.Run(menu.AnimationComp._animationDuration / 2);
			Assert.NotEqual(menu.AnimationComp.OnscreenPositions[0], menu.transform.localPosition);
			PlayerLoop.Run(menu.AnimationComp._animationDuration);
			Assert.Equal(menu.AnimationComp.OnscreenPositions[0], menu.transform.localPosition);
			Assert.Null(menu.GetComponent<iTween>());
		}
	}
}
