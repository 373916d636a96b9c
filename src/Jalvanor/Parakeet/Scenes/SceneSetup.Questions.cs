/*
 * The Game scene's question screens (MultipleText, ChallengePlayer), the touch-code panel and the small scores.
 */
using System.Collections.Generic;
using Jalvanor.Parakeet.iCards.TouchCode;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using Jalvanor.Parakeet.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		// The answer slots' colours (blue, red, cyan), as StarsUtil and AddScoreUtil read them from the slot index.
		private static readonly Color[] AnswerColors = { new Color(20f / 255, 73f / 255, 139f / 255), new Color(239f / 255, 46f / 255, 51f / 255), new Color(0f, 173f / 255, 239f / 255) };
		/// <summary>
		/// Slot letters line up by index with AnswerColors, so slot A is blue, B is red and C is
		/// cyan.
		/// </summary>
		private static readonly string[] AnswerSlots = { "A", "B", "C" };

		private static IEnumerable<ScreenRenderer> QuestionScreens()
		{
			MultipleText_Question question = Screen<MultipleText_Question>(ScreenType.MultipleText_Question);
			question.textContainer = Node(question.transform, "Question").GetComponent<RectTransform>();
			question.questionText = Text(question.textContainer, "Text_Question");
			Transform answers = Node(question.transform, "Answers").transform;
			// answerTexts and answerCols receive one entry per slot in the same order, so index i
			// in both refers to the same answer.
			for (int i = 0; i < AnswerSlots.Length; i++)
			{
				question.answerTexts.Add(Text(Node(answers, "Answer_" + AnswerSlots[i], typeof(Image)).transform, "Text"));
				question.answerCols.Add(AnswerColors[i]);
			}
			question.scrollbar = Node(question.transform, "Scrollbar", typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
			yield return question;

			MultipleText_Answer answer = Screen<MultipleText_Answer>(ScreenType.MultipleText_Answer);
			answer.answerLabel = Label(answer.transform, "Text_Answer", "");
			answer.stars = Stars(answer.transform);
			answer.pointsToAdd = AddScore(answer.transform);
			answer.ButtonPanel = Node(answer.transform, "ButtonPanel");
			answer.replayButt = Button(answer.ButtonPanel.transform, "Button_Replay", answer, "OnReplayButton", "audio.replay").gameObject;
			answer.showAnswerButt = Button(answer.ButtonPanel.transform, "Button_ShowAnswer", answer, "OnShowAnswerButton", "audio.showanswer").gameObject;
			answer.nextBtn = Button(answer.ButtonPanel.transform, "Button_Next", answer, "OnTap_Next", null);
			answer.nextStepButt = answer.nextBtn.gameObject;
			answer.AudioBar = Node(answer.transform, "AudioBar", typeof(UIAudioBar)).GetComponent<UIAudioBar>();
			yield return answer;

			ChallengePlayer_Challenge challenge = Screen<ChallengePlayer_Challenge>(ScreenType.ChallengePlayer_Challenge);
			challenge.questionText = Label(Node(challenge.transform, "Question").transform, "Text_Question", "");
			Transform players = Node(challenge.transform, "Players").transform;
			// Makes one button fewer than the entries of PlayerColors, and each button passes
			// itself to OnTapButton.
			for (int i = 0; i < PlayerColors.Length - 1; i++)
			{
				Button button = Node(players, "Button_Player" + (i + 1), typeof(Image), typeof(Button)).GetComponent<Button>();
				button.onClick.AddPersistentListener(challenge, "OnTapButton", button);
				challenge.playerButtons.Add(button);
			}
			yield return challenge;
		}

		// The stars around a right answer: a back light, the big back star (not pulsed) and two pulsing stars.
		private static StarsUtil Stars(Transform parent)
		{
			StarsUtil stars = Node(parent, "Stars", typeof(StarsUtil), typeof(AnimationUtil)).GetComponent<StarsUtil>();
			stars.backLight = Node(stars.transform, "BackLight", typeof(Image));
			// starImages order matters: the big back star comes first, then the left and right
			// stars, each under its own parent node.
			stars.starImages.Add(Node(stars.transform, "BigStar_Back", typeof(Image)).GetComponent<Image>());
			stars.starImages.Add(Node(Node(stars.transform, "Star_Left").transform, "Star", typeof(Image)).GetComponent<Image>());
			stars.starImages.Add(Node(Node(stars.transform, "Star_Right").transform, "Star", typeof(Image)).GetComponent<Image>());
			Animate(stars, Vector3.zero);
			return stars;
		}

		// The +50/+75 image in the right answer's colour.
		private static AddScoreUtil AddScore(Transform parent)
		{
			// The score Image lives on the same object as AddScoreUtil.
			AddScoreUtil add = Node(parent, "AddScore", typeof(Image), typeof(AddScoreUtil), typeof(AnimationUtil)).GetComponent<AddScoreUtil>();
			add.scoreImage = add.GetComponent<Image>();
			// Loads six sprites, a +50 and a +75 for each of the three answer colours, from
			// Sprites/ in Resources.
			add.add50ImageBlue = Resources.Load<Sprite>("Sprites/add50ImageBlue");
			add.add75ImageBlue = Resources.Load<Sprite>("Sprites/add75ImageBlue");
			add.add50ImageRed = Resources.Load<Sprite>("Sprites/add50ImageRed");
			add.add75ImageRed = Resources.Load<Sprite>("Sprites/add75ImageRed");
			add.add50ImageCyan = Resources.Load<Sprite>("Sprites/add50ImageCyan");
			add.add75ImageCyan = Resources.Load<Sprite>("Sprites/add75ImageCyan");
			Animate(add, Vector3.zero);
			return add;
		}

		// One player's chip on the answer screens: symbol, frame, given answer, stars, score and added points.
		private static GameObject PlayerScorePrefab()
		{
			GameObject prefab = PlayerLoop.Prefab("PlayerScore", typeof(PlayerScoreUtil), typeof(AnimationUtil));
			PlayerScoreUtil score = prefab.GetComponent<PlayerScoreUtil>();
			score.symbol = Node(prefab.transform, "Symbol", typeof(Image)).GetComponent<Image>();
			score.boxFrame = Node(prefab.transform, "Score_Frame", typeof(Image)).GetComponent<Image>();
			// The answer, stars, score text and added score are all nested under the frame, not
			// under the chip root.
			score.answerObj = Node(score.boxFrame.transform, "Answer", typeof(Image));
			score.stars = Stars(score.boxFrame.transform);
			score.textObj = Text(score.boxFrame.transform, "Text_Score").gameObject;
			score.scoreAdd = AddScore(score.boxFrame.transform);
			Animate(score, Vector3.zero);
			return prefab;
		}

		// The answer-input settings (cards or on-screen buttons) and the printable cards, on the help screen.
		private static void ButtonSettings(Transform parent)
		{
			ButtonEnable settings = Node(parent, "ButtonSettings", typeof(ButtonEnable)).GetComponent<ButtonEnable>();
			// The bottom objects are listed in order: the toggle button first, then the download
			// button.
			settings.BottomObjects = new[]
			{
				Button(settings.transform, "Button_ToggleButtons", settings, "ToggleButtons", null).transform,
				Button(settings.transform, "Button_DownloadCards", settings, "DownloadCards", null).transform,
			};
		}

		private static void QuestionClips(AudioClipsUtil clips)
		{
			clips.IedereenJuist50Clips = new[] { Clip("Audio/EverybodyRight50") };
			clips.IedereenJuist75Clips = new[] { Clip("Audio/EverybodyRight75") };
			clips.IedereenFoutClips = new[] { Clip("Audio/EverybodyWrong") };
			clips.JuistAntwoordClips = new[] { Clip("Audio/RightAnswer") };
			clips.FoutAntwoordClips = new[] { Clip("Audio/WrongAnswer") };
			clips.ChallengeClips = new[] { Clip("Audio/Challenge") };
		}

		// The answer input: the hold-the-card hint with the touch-code processor and its patterns, or three answer buttons.
		private static void TouchcodePanelSetup(Transform canvas)
		{
			TouchcodePanel panel = Node(canvas, "TouchcodePanel", typeof(TouchcodePanel)).GetComponent<TouchcodePanel>();
			panel.placeCard = Node(Node(panel.transform, "Card_Background", typeof(Image)).transform, "Icon_HoldCardHere", typeof(Image)).GetComponent<Image>();
			// The processor is looked up on the panel's own object rather than added here.
			panel.processor = panel.GetComponent<TouchCodeProcessor>();
			panel.processor.patternFile = Resources.Load<TextAsset>("TouchCode/TouchCodePatterns");
			panel.processor.minimalScore = 0.92f;
			panel.processor.answerA = "Blue_Cocoes";
			panel.processor.answerB = "Red_Candy";
			panel.processor.answerC = "Green_herba";
			// The three answer buttons start inactive; each passes itself to OnTap_AnswerButton
			// and is added to answerButtons in A, B, C order.
			foreach (string slot in AnswerSlots)
			{
				Button button = Node(panel.transform, "Button_" + slot, typeof(Image), typeof(Button)).GetComponent<Button>();
				button.onClick.AddPersistentListener(panel, "OnTap_AnswerButton", button);
				button.gameObject.SetActive(false);
				panel.answerButtons.Add(button);
			}
			Animate(panel, Vector3.down * 1000f);
		}
	}
}
