/*
 * The Game scene's controller: once the App runs it shows the main menu, or the error screen when the
 * touch-code patterns failed to load (TouchCodeProcessor sets TouchcodeError).
 */
using Jalvanor.Parakeet.Core;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet
{
	public class Game : ParakeetBehaviour
	{
		private bool _touchcodeError = false;
		private bool _initialized = false;

		public bool TouchcodeError
		{
			get { return _touchcodeError; }
			set
			{
				_touchcodeError = value;
				if (_touchcodeError && _initialized)
				{
					ShowTouchcodeError();
				}
			}
		}

		protected override void Initialize()
		{
			_initialized = true;
			if (_touchcodeError)
			{
				ShowTouchcodeError();
				return;
			}

			App.UI.ScreenFactory.CreateScreen(ScreenType.MainMenu).Show();
		}

		private void ShowTouchcodeError()
		{
			App.UI.ScreenFactory.CreateScreen(ScreenType.ErrorMessage).Show();
		}
	}
}
