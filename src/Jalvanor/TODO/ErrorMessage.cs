/*
 * Fatal-error screen. Show runs the base logic, activates itself, hides the other screens and
 * sends an analytics event. Its button hides the screen and returns to the main menu through the
 * HUD menu.
 */
using UnityEngine;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet;

namespace JalvaNor.TODO
{
	public class ErrorMessage : ScreenRenderer 
	{
		public override void LoadData(QuestionFlow question) 
		{
		}

		public override void Show(bool forceShow) 
		{
			base.Show(forceShow);

			gameObject.SetActive( true );
			App.UI.HideOthers( this );

			Jalvanor.Turtle.Core.Util.AnalyticsUtil.TrackEvent( "FatalError", "TouchCodePatternsError", string.Empty );
		}

		public override void Hide(bool forceHide = false) 
		{
			base.Hide(forceHide);

			gameObject.SetActive( false );
		}

		public void ButtonPressed()
		{
			Hide();

			App.UI.HUDMenu.GotoMainMenu();
		}
	}
}
