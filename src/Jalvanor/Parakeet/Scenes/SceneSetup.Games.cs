/*
 * The Game scene's RightOrWrong, Charades and LookingGlass screens, the X-ray grid of the LookingGlass search and the
 * scene's main camera (the X-ray card's transform reads it).
 */
using System.Collections.Generic;
using Jalvanor.Parakeet.iCards.Xray;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using Jalvanor.Parakeet.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		// The X-ray grid: columns x rows of pictures over the screen, zoomed twice in the lens.
		private const int XRayColumns = 8, XRayRows = 5;
		/// <summary>
		/// There are twelve record pictures, and each name is also its sprite path under XRay/ in
		/// Resources.
		/// </summary>
		private static readonly string[] XRayRecords = { "Record_Blue", "Record_Red", "Record_Gold", "Record_Green", "Record_Silver", "Record_Black",
			"Record_White", "Record_Pink", "Record_Orange", "Record_Purple", "Record_Cyan", "Record_Brown" };

		/// <summary>
		/// The single records list built here is shared by the LookingGlass instructions and the
		/// search screen, so both use the same pictures; screens are yielded in this order.
		/// </summary>
		private static IEnumerable<ScreenRenderer> GameScreens()
		{
			ImageList records = ScriptableObject.CreateInstance<ImageList>();
			// The asset name and the list name are both "Records".
			records.name = records.listName = "Records";
			foreach (string record in XRayRecords)
				records.imageDatas.Add(new ImageData { name = record, sprite = Resources.Load<Sprite>("XRay/" + record) });

			RightOrWrong_Instructions instructions = Screen<RightOrWrong_Instructions>(ScreenType.RightOrWrong_Instructions);
			instructions.questionText = Label(instructions.transform, "Text_Question", "");
			instructions.myTransform = (RectTransform)instructions.transform;
			Button(instructions.transform, "Button_Start", instructions, "OnTapStartButton", null);
			yield return instructions;

			RightOrWrong_Countdown countdown = Screen<RightOrWrong_Countdown>(ScreenType.RightOrWrong_Countdown);
			// The RightOrWrong countdown gets a bar of 10 steps.
			countdown.timerBar = GameTimerBar(countdown.transform, 10);
			GameObject question = Node(countdown.transform, "Question");
			// Question text sits in the ScrollView, and the scrollbar is its sibling under the
			// same Question node.
			countdown.textContainer = (RectTransform)Node(question.transform, "ScrollView").transform;
			countdown.questionText = Text(countdown.textContainer, "Text");
			countdown.scrollbar = Node(question.transform, "Scrollbar", typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
			Button(countdown.transform, "Button_ToAnswer", countdown, "OnTap_ToAnswer", null);
			yield return countdown;

			RightOrWrong_Answer answer = Screen<RightOrWrong_Answer>(ScreenType.RightOrWrong_Answer);
			answer.textPart = Label(answer.transform, "Text", "");
			answer.answerPrompt = Node(answer.transform, "AnswerPrompt");
			// Yes and No call the same method, told apart by the stored argument "true" or
			// "false".
			Node(answer.answerPrompt.transform, "Button_Yes", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(answer, "OnTapButton", "true");
			Node(answer.answerPrompt.transform, "Button_No", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(answer, "OnTapButton", "false");
			answer.stars = Stars(answer.transform);
			answer.scoreVisual = AddScore(answer.transform);
			answer.nextButton = Button(answer.transform, "Button_Next", answer, "OnTap_Next", null);
			yield return answer;

			Charades_Instructions charades = Screen<Charades_Instructions>(ScreenType.Charades_Instructions);
			// The acting player gets an icon and a text; the guessing player below gets only an
			// icon.
			charades.ActingPlayer = Node(charades.transform, "ActingPlayer");
			Node(charades.ActingPlayer.transform, "Icon", typeof(Image));
			Label(charades.ActingPlayer.transform, "Text", "");
			charades.GuessingPlayer = Node(charades.transform, "GuessingPlayer");
			Node(charades.GuessingPlayer.transform, "Icon", typeof(Image));
			charades.instructionsLocalizedText = Label(charades.transform, "Text", "");
			Button(charades.transform, "Button_Start", charades, "OnTapStartButton", null);
			yield return charades;

			Charades_Question charadesQuestion = Screen<Charades_Question>(ScreenType.Charades_Question);
			charadesQuestion.questionLocalizedText = Label(Node(charadesQuestion.transform, "Question").transform, "Text", "");
			Button(charadesQuestion.transform, "Button_Start", charadesQuestion, "OnTapStartButton", null);
			yield return charadesQuestion;

			// The acting time the instructions announce (20 s).
			Charades_Countdown charadesCountdown = Screen<Charades_Countdown>(ScreenType.Charades_Countdown);
			charadesCountdown.maxTime = 20f;
			charadesCountdown.timerBar = GameTimerBar(charadesCountdown.transform, 10);
			charadesCountdown.timeSeconds = Text(charadesCountdown.transform, "Text_Seconds");
			yield return charadesCountdown;

			LookingGlass_Instructions glass = Screen<LookingGlass_Instructions>(ScreenType.LookingGlass_Instructions);
			glass.imgList = records;
			glass.WantedImage = Node(glass.transform, "WantedImage", typeof(Image)).GetComponent<Image>();
			glass.InstructionsLabel = Label(glass.transform, "Text_Instructions", "");
			Button(glass.transform, "Button_Start", glass, "StartButtonPressed", null);
			yield return glass;

			// Built by its own method, but yielded here so the order stays instructions, search,
			// result.
			yield return XRaySearch(records);

			LookingGlass_Result result = Screen<LookingGlass_Result>(ScreenType.LookingGlass_Result);
			result.Label = Text(result.transform, "Text_Result");
			result.stars = Stars(result.transform);
			result.pointsToAdd = AddScore(result.transform);
			result.NextButton = Button(result.transform, "Button_Next", result, "OnNextButtonTapped", null);
			yield return result;
		}

		// The search screen over the whole screen: the grayscale grid (imageUiObject), the lens (ZoomImage with its
		// ScrollRect over the zoomed grid under a mask), the wanted picture and the timer.
		private static LookingGlass_Search XRaySearch(ImageList records)
		{
			LookingGlass_Search search = Screen<LookingGlass_Search>(ScreenType.LookingGlass_Search);
			search.imgList = records;
			((RectTransform)search.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
			Vector3 corner = new Vector3(-UnityEngine.Screen.width / 2f, -UnityEngine.Screen.height / 2f);

			XRayBehaviour xRay = search.GetComponent<XRayBehaviour>();
			search.xRayScript = xRay;
			xRay.prefabImageObj = PlayerLoop.Prefab("XRayImage", typeof(Image));
			xRay.GrayscaleMaterial = new Material(Shader.Find("UI/Grayscale"));
			// Dimensions are columns by rows, 8 by 5, the same counts XRayGrid lays out.
			xRay.dimensions = new Vector2(XRayColumns, XRayRows);
			xRay.imageUiObject = XRayGrid(search.transform, "Images", corner, 1f);
			List<Image> valid = new List<Image>();
			// Skips the border rows and columns, giving rows 1 to 3 and columns 1 to 6, 18 cells;
			// the child index is row*8+col, so row 1 column 1 is child 9, which relies on XRayGrid
			// adding cells row by row.
			for (int row = 1; row < XRayRows - 1; row++)
				for (int col = 1; col < XRayColumns - 1; col++)
					valid.Add(xRay.imageUiObject.transform.GetChild(row * XRayColumns + col).GetComponent<Image>());
			xRay.ValidImages = valid.ToArray();

			GameObject lensArea = Node(search.transform, "LensArea");
			// LensArea covers the whole screen with its pivot at the lower left, matching the grid
			// below it.
			XRayPlace(lensArea, corner, new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height), Vector2.zero);
			ZoomImage lens = Node(lensArea.transform, "Lens", typeof(ZoomImage), typeof(ScrollRect)).GetComponent<ZoomImage>();
			// The lens and its mask are both 200x200 and centred on their parent's origin.
			XRayPlace(lens.gameObject, Vector3.zero, new Vector2(200f, 200f), new Vector2(0.5f, 0.5f));
			lens.maskedImage = Node(lens.transform, "Mask", typeof(Image), typeof(Mask));
			XRayPlace(lens.maskedImage, Vector3.zero, new Vector2(200f, 200f), new Vector2(0.5f, 0.5f));
			lens.scroll = lens.GetComponent<ScrollRect>();
			// The zoomed grid is twice the screen in each direction and sits under the mask, so
			// only a 200x200 window of it shows.
			xRay.zoomedImageUiObject = XRayGrid(lens.maskedImage.transform, "ZoomedImages", Vector3.zero, 2f);
			// Making the zoomed grid the ScrollRect content means scrolling moves the enlarged
			// pictures under the mask.
			lens.scroll.content = (RectTransform)xRay.zoomedImageUiObject.transform;
			xRay.maskedImage = lens;

			search.WantedImage = Node(search.transform, "WantedImage", typeof(Image)).GetComponent<Image>();
			search.Timer = Node(search.transform, "Timer", typeof(UITimer)).GetComponent<UITimer>();
			// The timer's five steps are added in child order, Step1 to Step5.
			foreach (Transform step in GameTimerBar(search.Timer.transform, 5).transform)
				search.Timer._timeSteps.Add(step.gameObject);
			return search;
		}

		// A grid parent from its lower left corner, with one Image per cell laid out row by row from the top.
		private static GameObject XRayGrid(Transform parent, string name, Vector3 corner, float zoom)
		{
			// The cell is the screen divided by the grid, scaled by zoom; on a 1280x720 screen
			// that is 160x144 at zoom 1 and 320x288 at zoom 2.
			Vector2 cell = new Vector2(UnityEngine.Screen.width / (float)XRayColumns, UnityEngine.Screen.height / (float)XRayRows) * zoom;
			GameObject grid = Node(parent, name, typeof(GridLayoutGroup));
			// The grid's size is the cell size times the counts, so it is the screen size times
			// zoom.
			XRayPlace(grid, corner, new Vector2(cell.x * XRayColumns, cell.y * XRayRows), Vector2.zero);
			grid.GetComponent<GridLayoutGroup>().cellSize = cell;
			for (int row = 0; row < XRayRows; row++)
				for (int col = 0; col < XRayColumns; col++)
					XRayPlace(Node(grid.transform, "Cell" + (row * XRayColumns + col), typeof(Image)),
						new Vector3((col + 0.5f) * cell.x, (XRayRows - row - 0.5f) * cell.y), cell, new Vector2(0.5f, 0.5f));
			return grid;
		}

		/// <summary>
		/// The position is set as the pivot's place in the parent, so "at" is where the given pivot
		/// ends up.
		/// </summary>
		private static void XRayPlace(GameObject go, Vector3 at, Vector2 size, Vector2 pivot)
		{
			RectTransform rect = (RectTransform)go.transform;
			rect.pivot = pivot;
			rect.sizeDelta = size;
			rect.localPosition = at;
		}

		// A bar of timer steps (Images the countdowns light one by one).
		private static GameObject GameTimerBar(Transform parent, int steps)
		{
			GameObject bar = Node(parent, "TimerBar");
			// Steps are numbered from 1, so a bar of 10 holds Step1 to Step10.
			for (int i = 1; i <= steps; i++)
				Node(bar.transform, "Step" + i, typeof(Image));
			return bar;
		}

		private static void GameClips(AudioClipsUtil clips)
		{
			// Each of these clip arrays holds a single clip.
			clips.BadTranslationsClips = new[] { Clip("Audio/BadTranslation") };
			clips.AnagramCryptogramClips = new[] { Clip("Audio/AnagramCryptogram") };
			clips.HummingClips = new[] { Clip("Audio/Humming") };
			clips.JammerClips = new[] { Clip("Audio/Jammer") };
		}

		private static void GameParts(Transform canvas)
		{
			GameObject camera = LateRoot("Main Camera", typeof(Camera));
			// The MainCamera tag is what Camera.main looks up.
			camera.tag = "MainCamera";
		}
	}
}
