/*
 * The Game scene's player-selection screen: 6 seats (icon button + name field) in a row, a seat being edited moves
 * up to gotoPosition; the delete, start and back buttons.
 */
using System.Collections.Generic;
using System.Reflection;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		private static IEnumerable<ScreenRenderer> PlayerScreens()
		{
			PlayerSelection screen = Screen<PlayerSelection>(ScreenType.PlayerSelect);
			Label(screen.transform, "Text_Instructions", "playerselection.instructions");
			screen.gotoPosition = new Vector3(0f, 200f, 0f);
			FieldInfo startPos = typeof(PlayerSelection_Indicator).GetField("localStartPos", BindingFlags.Instance | BindingFlags.NonPublic);
			for (int i = 0; i < 6; i++)
			{
				PlayerSelection_Indicator seat = Node(screen.transform, "PlayerSelection_Indicator" + (i + 1), typeof(PlayerSelection_Indicator)).GetComponent<PlayerSelection_Indicator>();
				seat.transform.localPosition = new Vector3(-500f + 200f * i, 0f, 0f);
				startPos.SetValue(seat, seat.transform.localPosition);
				seat.IconButton = Button(seat.transform, "Seat" + (i + 1), seat, "OnIconTapped", null);
				seat.Label = Node(seat.transform, "Label", typeof(Image), typeof(InputField)).GetComponent<InputField>();
				seat.Label.onEndEdit.AddPersistentListener(seat, "OnLabelFinished");
				screen.allIndicators.Add(seat);
			}
			screen.buttonDeletePlayer = Button(screen.transform, "Button_DeletePlayer", screen, "OnTap_ButtonDeletePlayer", null);
			screen.buttonStartGame = Button(screen.transform, "Button_StartGame", screen, "OnTap_StartGame", null);
			screen.buttonBack = Button(screen.transform, "Button_Back", screen, "OnTap_Back", null);
			Animate(screen, Vector3.down * 1000f);
			// Show switches the delete, start and back buttons off with their tweens stopped: they stay where they stand.
			foreach (Button button in new[] { screen.buttonDeletePlayer, screen.buttonStartGame, screen.buttonBack })
				screen.animationComp.OffscreenPositions[button.transform.GetSiblingIndex() + 1] = button.transform.localPosition;
			yield return screen;
		}
	}
}
