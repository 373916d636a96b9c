/*
 * Keeps the latest progress text and forwards it to startingSceneController, while IsStarted
 * reports the startupCompleted flag, which begins as false.
 */
using System.Collections;
using Jalvanor.Parakeet.Backend;
using Jalvanor.Thylacine.Commons.Async;

using UnityEngine;
using Jalvanor.Thylacine.Getter;
using Jalvanor.Parakeet.Core.Data;

namespace Jalvanor.Parakeet.UI
{
	public partial class ProgressReporter : MonoBehaviour, IProgressReporter, IInitializable
	{

		// Use this for initialization
		IEnumerator Start()
		{

			// Unity runs Start as a coroutine here, so it resumes only once the first frame has
			// finished rendering.
			yield return new WaitForEndOfFrame();

		}

		protected bool startupCompleted = false;

		public bool IsStarted
		{
			get
			{
				return startupCompleted;
			}
		}

		ProgressType progressType = ProgressType.NONE;

		string progressString = "";
		string visibleText = "";
		public IProgressReporter startingSceneController;

		public void ReportProgress(string visibleText)
		{
			this.visibleText = visibleText;
			startingSceneController.ReportProgress(visibleText);
		}

	}

}
