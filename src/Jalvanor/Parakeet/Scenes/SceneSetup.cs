/*
 * What the build's scene files hold, as code: one set-up method per build scene (in build order) that creates the
 * scene's objects, wires them as the inspector would and activates them, so that Awake runs once all is set.
 * The screen prefabs and other parts are built in the SceneSetup.*.cs files beside this one.
 */
using System;
using System.Collections.Generic;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using Jalvanor.Parakeet.Core.Data;
using JalvaNor.TODO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		/// <summary>
		/// The pairs keep their list order. Nothing checks the names for duplicates.
		/// </summary>
		public static readonly List<KeyValuePair<string, Action>> BuildScenes = new List<KeyValuePair<string, Action>>()
		{
			new KeyValuePair<string, Action>("brol", Brol),
			new KeyValuePair<string, Action>(Scenes.GAME, Game),
			new KeyValuePair<string, Action>(Scenes.TESTSCENE, TestScene),
		};

		/// <summary>
		/// The length, six, sets the number of HUD player indicators (ids 1–6) and the score meter
		/// sprites ScoreMeter1–ScoreMeter6 that get loaded. Adding a color therefore needs a
		/// matching sprite.
		/// </summary>
		private static readonly Color[] PlayerColors = { Color.red, Color.blue, Color.green, Color.yellow, Color.magenta, Color.cyan };

		#region Scenes

		public static void Brol()
		{
			GameObject root = Root("brol");
			// The component is added while the root is inactive, so its Awake waits until
			// SetActive(true).
			root.AddComponent<brolScript>();
			root.SetActive(true);
		}

		/// <summary>
		/// Everything is built and wired while all roots are inactive. Activation order then
		/// decides Awake order: App wakes first and Game last, and roots queued through LateRoot
		/// wake after all of them.
		/// </summary>
		public static void Game()
		{
			GameObject canvas = Root("RootCanvas", typeof(Canvas), typeof(RootCanvas));
			GameObject app = Root("App", typeof(App));
			GameObject game = Root("Game", typeof(Game));
			GameObject ui = Root("UISystem", typeof(UISystem), typeof(ScreenFactory), typeof(UserErrorDisplay));
			GameObject audio = Root("AudioClips", typeof(AudioClipsUtil), typeof(AudioManager), typeof(VideoManager));
			GameObject background = Root("Background", typeof(BackGroundControl));

			ScreenFactory factory = ui.GetComponent<ScreenFactory>();
			// The screen prefabs exist before UISystem wakes, so its Awake already sees the full
			// list.
			factory.ScreenPrefabs = ScreenPrefabs();

			UISystem system = ui.GetComponent<UISystem>();
			// This is null if no such resource exists.
			system.loadingScreen = Resources.Load<GameObject>("Prefabs/LoadingScreen");
			system.errorPrefab = ErrorPrefab();
			system.screenPopupPrefab = PopupPrefab();

			AudioClipsUtil clips = audio.GetComponent<AudioClipsUtil>();
			SetClips(clips);

			// These parts are built under the still-inactive canvas, so their components wake when
			// the canvas is activated.
			Hud(canvas.transform);
			CategoryParts(canvas.transform);
			GameParts(canvas.transform);

			foreach (GameObject root in new[] { app, canvas, ui, audio, background, game })
				root.SetActive(true);
			// This must come after the main roots so that queued roots wake last; it also empties
			// the shared queue.
			Activate();
		}

		#endregion

		#region Screens

		/// <summary>
		/// The main menu comes first and the error screen second, then the parts' groups in the
		/// order added.
		/// </summary>
		private static List<ScreenRenderer> ScreenPrefabs()
		{
			List<ScreenRenderer> screens = new List<ScreenRenderer>();
			screens.Add(MainMenuPrefab());
			// Screen animated this screen before the label and button existed, and nothing re-runs
			// Animate, so its lists hold only the root entry.
			ErrorMessage error = Screen<ErrorMessage>(ScreenType.ErrorMessage);
			Label(error.transform, "Text_Error", "error.message.touchcode");
			Button(error.transform, "Button_Ok", error, "ButtonPressed", "error.button.ok");
			screens.Add(error);
			screens.AddRange(PlayerScreens());
			screens.AddRange(CategoryScreens());
			screens.AddRange(QuestionScreens());
			screens.AddRange(GameScreens());
			screens.AddRange(MediaScreens());
			screens.AddRange(ScoreScreens());
			return screens;
		}

		private static ScreenRenderer MainMenuPrefab()
		{
			// The same holds here: Screen ran Animate before DefaultMenu and PausedMenu were
			// added, so the lists hold just the root entry.
			MainMenu menu = Screen<MainMenu>(ScreenType.MainMenu);
			menu.DefaultMenu = Node(menu.transform, "DefaultMenu");
			Button(menu.DefaultMenu.transform, "Button_StartGame", menu, "StartGame", "mainmenu.startgame");
			Button(menu.DefaultMenu.transform, "Button_ToStore", menu, "ToStore", "mainmenu.accessories");
			menu.PausedMenu = Node(menu.transform, "PausedMenu");
			Button(menu.PausedMenu.transform, "Button_ResumeGame", menu, "ResumeGame", "mainmenu.resumegame");
			// Both menu groups have a Button_StartGame wired to the same StartGame method; only
			// the paused group can resume.
			Button(menu.PausedMenu.transform, "Button_StartGame", menu, "StartGame", "mainmenu.startgame");
			return menu;
		}

		private static GameObject ErrorPrefab()
		{
			// This popup prefab goes to UISystem.errorPrefab, not into the screen list. The empty
			// keys leave the labels blank until the popup fills them.
			GameObject error = PlayerLoop.Prefab("Error", typeof(PopupBehaviour));
			PopupBehaviour popup = error.GetComponent<PopupBehaviour>();
			popup.titleLabel = Label(error.transform, "Title", "");
			popup.contentLabel = Label(error.transform, "Message", "");
			popup.buttonParent = Node(error.transform, "Buttons");
			popup.buttonPrefab = PlayerLoop.Prefab("PopupButton", typeof(Image), typeof(Button));
			Label(popup.buttonPrefab.transform, "Text", "");
			// With a null target the cancel button has no persistent listener, and with a null key
			// it has no text child.
			popup.cancelButt = Button(error.transform, "Button_Cancel", null, null, null);
			return error;
		}

		private static GameObject PopupPrefab()
		{
			GameObject popup = PlayerLoop.Prefab("DisplayPopup", typeof(ScreenPopup));
			ScreenPopup screen = popup.GetComponent<ScreenPopup>();
			screen.buttonParent = Node(popup.transform, "Buttons");
			screen.text = Label(popup.transform, "Text", "");
			return popup;
		}

		private static void SetClips(AudioClipsUtil clips)
		{
			// IntroClips and StartGameClips both get the VoiceOver clip.
			clips.IntroClips = new[] { Clip("Audio/VoiceOver") };
			ThemaClips(clips);
			MediaClips(clips);
			GameClips(clips);
			ScoreClips(clips);
			QuestionClips(clips);
			// This is set last, so it overwrites any StartGameClips a part helper set earlier.
			clips.StartGameClips = new[] { Clip("Audio/VoiceOver") };
		}

		private static AudioClip Clip(string path)
		{
			return Resources.Load<AudioClip>(path);
		}

		#endregion

		#region HUD

		private static void Hud(Transform canvas)
		{
			// A positive offset means the menu's off-screen position is 200 units above where it
			// rests. With three buttons, each list gets four entries.
			HUDMenu menu = Node(canvas, "HUDMenu", typeof(HUDMenu)).GetComponent<HUDMenu>();
			Button(menu.transform, "Button_MainMenu", menu, "GotoMainMenu", null);
			Button(menu.transform, "Button_Score", menu, "ShowScoreScreenPopup", null);
			Button(menu.transform, "Button_Info", menu, "ShowInstructionsScreen", null);
			Animate(menu, Vector3.up * 200f);

			NewPlayerIndicators indicators = Node(canvas, "PlayerIndicators", typeof(NewPlayerIndicators), typeof(HorizontalLayoutGroup)).GetComponent<NewPlayerIndicators>();
			for (int i = 0; i < PlayerColors.Length; i++)
			{
				// Ids start at 1. Each indicator goes into both allIndicators and
				// unusedIndicators, so all six start unused.
				PlayerIndicator indicator = Node(indicators.transform, "PlayerIndicator" + (i + 1), typeof(Image), typeof(LayoutElement), typeof(PlayerIndicator)).GetComponent<PlayerIndicator>();
				indicator.id = i + 1;
				indicator.playerColor = PlayerColors[i];
				indicators.allIndicators.Add(indicator);
				indicators.unusedIndicators.Add(indicator);
			}
			Animate(indicators, Vector3.down * 200f);

			PlayerScoreSmall scores = Node(canvas, "PlayerScoreSmall", typeof(PlayerScoreSmall), typeof(HorizontalLayoutGroup)).GetComponent<PlayerScoreSmall>();
			scores.prefabPlayerScore = PlayerScorePrefab();
			// The score row has no children yet; its per-player score is a separate prefab, so its
			// lists hold one entry.
			Animate(scores, Vector3.down * 200f);

			TouchcodePanelSetup(canvas);
		}

		#endregion

		#region Building blocks

		// A root object, built inactive so that its components wake only once the set-up has wired them.
		private static GameObject Root(string name, params Type[] components)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			go.SetActive(false);
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}

		/// <summary>
		/// This list is shared by every set-up. Among the set-ups here, only Game calls Activate,
		/// so a root queued elsewhere would wait for the next Activate.
		/// </summary>
		private static readonly List<GameObject> pending = new List<GameObject>();

		// Roots that parts of the scene add after the main ones; activated last.
		private static GameObject LateRoot(string name, params Type[] components)
		{
			GameObject go = Root(name, components);
			pending.Add(go);
			return go;
		}

		private static void Activate()
		{
			// Roots are activated in the order they were queued. The list is then cleared so the
			// next scene starts empty.
			foreach (GameObject go in pending)
				go.SetActive(true);
			pending.Clear();
		}

		private static GameObject Node(Transform parent, string name, params Type[] components)
		{
			// Nodes stay active and wake with their root. SetParent with false keeps local values,
			// so every node sits at its parent's origin. A null parent leaves it an active scene
			// root.
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}

		// A screen prefab: the screen class with its type and AnimationUtil, sliding in from below.
		private static T Screen<T>(ScreenType type) where T : ScreenRenderer
		{
			// The prefab is named after the enum value. The type is set before Animate, which at
			// this point sees only the children that PlayerLoop.Prefab created.
			T screen = PlayerLoop.Prefab(type.ToString(), typeof(T)).GetComponent<T>();
			screen.type = type;
			Animate(screen, Vector3.down * 1000f);
			return screen;
		}

		// The AnimationUtil lists for the element and each of its children: off-screen at offset, on-screen in place.
		private static void Animate(IUIElement element, Vector3 offset)
		{
			// All eight lists are cleared and rebuilt, so they stay the same length and repeated
			// calls do not stack. Index 0 is the element itself and index i is child i-1. A child
			// at (0,50,0) with an offset of down*1000 gets an off-screen position of (0,-950,0).
			AnimationUtil anim = element.GetComponent<AnimationUtil>();
			element.animationComp = anim;
			anim.OffscreenPositions.Clear(); anim.OnscreenPositions.Clear();
			anim.OffscreenRotations.Clear(); anim.OnscreenRotations.Clear();
			anim.OffscreenScales.Clear(); anim.OnscreenScales.Clear();
			anim.AppearDelay.Clear(); anim.DissapearDelay.Clear();
			// The bound is <= childCount, so there are childCount+1 entries: two children give
			// three.
			for (int i = 0; i <= element.transform.childCount; i++)
			{
				Vector3 at = i == 0 ? element.transform.localPosition : element.transform.GetChild(i - 1).localPosition;
				anim.OffscreenPositions.Add(at + offset);
				anim.OnscreenPositions.Add(at);
				anim.OffscreenRotations.Add(Quaternion.identity);
				anim.OnscreenRotations.Add(Quaternion.identity);
				anim.OffscreenScales.Add(Vector3.one);
				anim.OnscreenScales.Add(Vector3.one);
				anim.AppearDelay.Add(0f);
				anim.DissapearDelay.Add(0f);
			}
		}

		// A button wired to target.method (as the inspector would), with a localized label when one is given.
		private static Button Button(Transform parent, string name, Object target, string method, string labelKey)
		{
			GameObject go = Node(parent, name, typeof(Image), typeof(Button));
			Button button = go.GetComponent<Button>();
			if (target != null)
				button.onClick.AddPersistentListener(target, method);
			// Only a null key skips the label; an empty key still adds a blank Label.
			if (labelKey != null)
				Label(go.transform, "Text", labelKey);
			return button;
		}

		private static LocalizedText Label(Transform parent, string name, string key)
		{
			// The key is stored in LocalizedCustomText; the Text gets no literal value here.
			LocalizedText text = Node(parent, name, typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>();
			text.LocalizedCustomText = key;
			return text;
		}

		private static Text Text(Transform parent, string name, string value = "")
		{
			// Unlike Label, this Text is plain and shows its literal value, empty by default.
			Text text = Node(parent, name, typeof(Text)).GetComponent<Text>();
			text.text = value;
			return text;
		}

		#endregion
	}
}
