/*
 * Picks and starts the question flows of one category. FillQueue builds a queue of question types
 * from each collection's ratio, minus how often that type was already asked, shuffles it, and puts
 * two MultipleText entries in front when none has been asked yet. NextQuestion dequeues a type,
 * asks the category for a question, and builds and starts a QuestionFlow, setting
 * App.QUESTIONSCORE; types that yield no question are marked spent and skipped by later fills.
 * OnQuestionEnd shows the score board at the target or category-change score, otherwise moves on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Parakeet.Flow
{
	public class CategoryFlow
	{
		/// <summary>
		/// Static, so counts carry over to every later CategoryFlow.
		/// </summary>
		public static Dictionary<QuestionType, int> pastQuestionCount = new Dictionary<QuestionType, int>();

		public Category category;
		public QuestionFlow nextQuestionFlow;

		private Queue<QuestionType> nextQuestions = new Queue<QuestionType>();
		private List<QuestionType> spentTypes = new List<QuestionType>();
		public List<QuestionType> NextQuestions
		{
			get
			{
				// Returns a copy, so callers cannot change the queue.
				return new List<QuestionType>(nextQuestions);
			}
		}

		public void NextQuestion ()
		{
			if(nextQuestions.Count <= 0)
			{
				FillQueue();
			}
			if(nextQuestions.Count <= 0)
			{
				// Nothing could be queued even after a refill, so no flow starts and
				// nextQuestionFlow keeps its previous value.
				return;
			}
			QuestionType questionType = nextQuestions.Dequeue();

			Question question = category.Next(questionType);
			if (question == null || questionType == QuestionType.NONE)
			{
				spentTypes.Add(questionType);
				// Recurses until a type yields a question or the queue and refill run dry.
				NextQuestion();
			}
			else
			{
				nextQuestionFlow = new QuestionFlow();
				nextQuestionFlow.screenTypes = App.UI.ScreenFactory.ScreenFlowForQuestionType(question.questionType);
				nextQuestionFlow.question = question;

				// 75 points for the types listed in IsWorthMorePoints, else 50.
				App.QUESTIONSCORE = IsWorthMorePoints(questionType) ? 75 : 50;

				if (!nextQuestionFlow.IsValid())
				{
				}

				CountQuestionTypes(questionType);
				Debug.Log("Next Question is : " + questionType.ToString());
				nextQuestionFlow.Start();
			}
		}

		private void CountQuestionTypes(QuestionType nextQuestionType)
		{
			if (pastQuestionCount.ContainsKey(nextQuestionType))
			{
				pastQuestionCount[nextQuestionType] += 1;
			}
			else
			{
				pastQuestionCount.Add(nextQuestionType, 1);
			}
		}

		private void FillQueue()
		{
			nextQuestions.Clear();
			List<QuestionType> nextQuestionPool = new List<QuestionType>(20);

			foreach(QuestionCollection collection in category.questionCollections)
			{
				QuestionType type = collection.Type;

				if (spentTypes.Contains(type))
				{
					continue;
				}

				// These types need more than two players.
				if ((type == QuestionType.ChallengePlayer || type == QuestionType.Charades) && App.PlayerMgr.players.Count <= 2)
				{
					continue;
				}
				
				if (App.CHANGECATSCORE > 900 && type == QuestionType.MultipleText)
				{
					continue;
				}

				// Example: ratio 23 gives RoundToInt(4.6) = 5 copies; if the type was asked twice,
				// 3 remain. Zero or negative adds none.
				int multiplier = Mathf.RoundToInt(collection.ratio / 5.0f);
				
				int pastCount = 0;
				pastQuestionCount.TryGetValue(type, out pastCount);
				
				multiplier -= pastCount;
				
				if (type == QuestionType.NONE)
				{
					Debug.LogError("CategoryFlow::NextQuestion(): Collection (" + collection.name + ") of category (" + category.name + ") has no valid question type!!");
				}
				
				for (int i = 0; i < multiplier; i++)
				{
					nextQuestionPool.Add(type);
				}
				
			}
			
			// Every type is used up: zero the past counts of this category's types and refill
			// once; if none was above zero, the queue stays empty.
			if (nextQuestionPool.Count <= 0)
			{
				bool reset = false;
				foreach(QuestionCollection collection in category.questionCollections)
				{
					if (pastQuestionCount.ContainsKey(collection.Type) && pastQuestionCount[collection.Type] > 0)
					{
						pastQuestionCount[collection.Type] = 0;
						reset = true;
					}
				}
				if (reset)
				{
					FillQueue ();
				}
				return;
			}
			
			nextQuestionPool.Shuffle();
			
			int multipleTextCount = 0;
			// TryGetValue is false only when MultipleText has never been counted.
			if(!pastQuestionCount.TryGetValue(QuestionType.MultipleText, out multipleTextCount))
			{
				nextQuestionPool.InsertRange(0, new QuestionType[]{ QuestionType.MultipleText, QuestionType.MultipleText});
			}

			foreach(QuestionType type in nextQuestionPool)
			{
				nextQuestions.Enqueue(type);
			}
		}

		private bool IsWorthMorePoints(QuestionType questionType)
		{
			return (questionType == QuestionType.LookingGlass || questionType == QuestionType.RightOrWrong || questionType == QuestionType.Charades);
		}

		/// <summary>
		/// The target score is checked first; after a category change the threshold rises by the
		/// default step, e.g. from 300 to 600, so the board appears once per threshold.
		/// </summary>
		public void OnQuestionEnd(QuestionFlow qflow, bool gotoNextQuestion)
		{
			if (App.PlayerMgr.HighestScore >= App.TARGETSCORE)
			{
				ScoreOverview scoreBoard = ((ScoreOverview) App.UI.ScreenFactory.CreateScreen(ScreenType.ScoreBoard));
				scoreBoard.screenType = ScoreOverviewType.EndGame;
				scoreBoard.Show(false);
				iTween.Stop(nextQuestionFlow.screenRenderer.gameObject);
				
				return;
			}
			
			if (App.PlayerMgr.HighestScore >= App.CHANGECATSCORE)
			{
				ScoreOverview scoreBoard = ((ScoreOverview) App.UI.ScreenFactory.CreateScreen(ScreenType.ScoreBoard));
				scoreBoard.screenType = ScoreOverviewType.ChangeCategory;
				scoreBoard.Show(false);
				iTween.Stop(nextQuestionFlow.screenRenderer.gameObject);
				
				App.CHANGECATSCORE += App.DEFAULTCHANGECATSCORE;
				
				return;
			}
			
			if (gotoNextQuestion)
			{
				NextQuestion();
			}
		}
	}
}
