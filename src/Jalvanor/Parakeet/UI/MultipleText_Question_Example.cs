// 'MultipleText_Question' screen class
using UnityEngine;
using System.Collections.Generic;

using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;

// Tip: it is best practice to declare every namespace for all variable types belonging to other namespaces or dll.
// This makes a very clean codebase!

namespace Jalvanor.Parakeet.UI
{
	/// <summary>
	/// 'MultipleText_Question' screen class.
	/// </summary>
	public class MultipleText_Question_Example : ScreenRenderer
	{
		/// <summary>
		/// Set by LoadData; Show and OnGUI read its question, so LoadData must run before Show.
		/// </summary>
		protected QuestionFlow qflow;

		/// <summary>
		/// Seconds used both for each child's scale tween and for the delay before the screen
		/// disappears in Hide.
		/// </summary>
		protected float _animationDuration = 0.75f;


		protected override void Awake()
		{
			base.Awake();
		}

		
		public override void LoadData(QuestionFlow question)
		{
			qflow = question;
		}
		
		
		public override void Show(bool force = false)
		{
			if (shown && !force)
				return;
			shown = true;


			App.UI.HUDMenu.RequestShow();
			App.UI.PlayerIndicators.RequestShow();

			//reset visibility of touchcode panel
			//not the best way...
			App.UI.TouchcodePanel.RequestShow();

			App.UI.HideOthers(this);


			transform.FindChild("Question").GetChild(0).GetComponent<UnityEngine.UI.Text>().text = qflow.question.content;

			// Answer labels are matched to answers by the order in which the recursive search
			// returns them, so there must be at least as many labels as answers.
			List<Transform> children = transform.FindChild("Answers").FindChildrenRecursively("Text");
				
			for (int i = 0; i < qflow.question.answers.Count; ++i)
				children[i].GetComponent<UnityEngine.UI.Text>().text = qflow.question.answers[i].content;


			Debug.Log(transform.childCount);
			// Every direct child grows to full size with an overshooting ease.
			for (int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.ScaleTo(Vector3.one).EaseType(iTween.EaseType.easeOutBack).Time(_animationDuration).Execute();
			}

		}
		
		
		public override void Hide(bool force = false)
		{
			if (!shown && !force)
				return;
			shown = false;

			// The wait uses the same duration as the shrink tweens below, so the screen goes away
			// once its children reach zero scale.
			StartCoroutine(WaitForSomeTimeThenDisappear(_animationDuration));
			
			for (int i = 0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.ScaleTo(Vector3.zero).EaseType(iTween.EaseType.easeInBack).Time(_animationDuration).Execute();
			}
		}


		public void OnGUI()
		{
			if (qflow == null)
				return;

			if (!shown)
				return;

			// A 400 by 200 box centred on screen, for example starting at x 760, y 440 on a 1920
			// by 1080 display.
			GUILayout.BeginArea(new Rect(Screen.width / 2f - 200, Screen.height / 2f - 100, 400, 200));

			GUILayout.BeginVertical();

			foreach (var ans in qflow.question.answers)
				GUILayout.Label("- " + ans.content);

			// Hide clears shown, so the next OnGUI pass draws nothing.
			if (GUILayout.Button("\nSee Answer\n"))
			{
				Hide();
			}

			GUILayout.EndVertical();

			GUILayout.EndArea();
		}
	}
}
