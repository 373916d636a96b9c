// 'MultipleText_Question' screen class
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;

// Tip: it is best practice to declare every namespace for all variable types belonging to other namespaces or dll
// This makes a very clean codebase!

namespace Jalvanor.Parakeet.UI
{
	/// <summary>
	/// 'MultipleText_Question' screen class.
	/// </summary>
	public class MultipleText_Question : ScreenRenderer
	{
		public Text questionText;

		public List<Text> answerTexts = new List<Text>();

		public List<Color> answerCols = new List<Color>();

		protected QuestionFlow qflow;

		public RectTransform textContainer;

		public Scrollbar scrollbar;


		protected override void Awake()
		{
			base.Awake();
		}


		/// <summary>
		/// Initialize all vars here
		/// </summary>
		void Start()
		{
			// Handles undefined variables. Can be used for quick testing by filling mandatory fields as hard-codes instead
			if (questionText == null)
			{
				Debug.LogWarning("WARNING (Multiple_Question::Start()) - QuestionText was not assigned! Assigning default state...");
				questionText = transform.FindChild("Question").GetChild(0).GetComponent<Text>();
			}

			if (answerTexts.Count == 0)
			{
				Debug.LogWarning("WARNING (Multiple_Question::Start()) - AnswerTexts were not assigned! Assigning default state...");
				List<Transform> children = transform.FindChild("Answers").FindChildrenRecursively("Text");
				foreach (Transform child in children)
				{
					answerTexts.Add(child.GetComponent<Text>());
				}
			}
		}


		/// <summary>
		/// How to populate the UI with initial data
		/// </summary>
		/// <param name="question"> a reference to the question that must be used to populate UI</param>
		public override void LoadData(QuestionFlow question)
		{
			qflow = question;
		}


		/// <summary>
		/// Called when screen gets activated for display in game
		/// </summary>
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

			AnimationComp.AnimateIn(gameObject);

			string content = string.Empty;
			if (qflow.question.types.Contains(QuestionModifier.FillTheGap.ToString()))
				content += LanguageManager.Singleton.GetValue("audio.bleeped") + "\n";
			content += qflow.question.content;

			questionText.text = content;

			for (int i = 0; i < qflow.question.answers.Count; ++i)
			{
				answerTexts[i].text = qflow.question.answers[i].content;

				if (i < answerCols.Count)
					qflow.question.answers[i].answerColor = answerCols[i];
			}

			StartCoroutine(ResolveScrollbarVisibility());
		}


		IEnumerator ResolveScrollbarVisibility()
		{
			yield return new WaitForSeconds(0.1f);

			scrollbar.gameObject.SetActive(questionText.rectTransform.rect.height > textContainer.rect.height);
			scrollbar.value = 1;
		}


		/// <summary>
		/// Called when screen gets removed from display
		/// </summary>
		public override void Hide(bool force = false)
		{
			if (!shown && !force)
				return;
			shown = false;

			App.UI.TouchcodePanel.Hide();

			AnimationComp.AnimateOut(gameObject);

			StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
		}
	}
}
