/*
 * Holds the active CategoryFlow and exposes its current QuestionFlow as Question. StartCategory
 * wraps a Category in a new flow, stores it and immediately starts its first question;
 * StopCategory drops it, after which Question reads null.
 */
using UnityEngine;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.Flow
{
	public class FlowManager
	{
		public QuestionFlow Question 
		{ 
			get 
			{
				if (Category == null)
				{
					return null;
				}
				return Category.nextQuestionFlow;
			} 
			set 
			{
				// With no category, the value is logged and discarded.
				if (Category == null)
				{
					Debug.LogError("FlowManager:Question_set : couldn't set Question, since Category is null!");
					return;
				}
				
				Category.nextQuestionFlow = value;
			} 
		}
		
		public CategoryFlow Category;
		public Categories CurrentCategory;

		public void StartCategory(Category category)
		{
			CategoryFlow categoryFlow = new CategoryFlow();
			categoryFlow.category = category;
			StartCategory(categoryFlow);
		}
		
		public void StartCategory(CategoryFlow categoryFlow)
		{
			Category = categoryFlow;
			Category.NextQuestion();
		}

		public void StopCategory()
		{
			Category = null;
		}

		
	}
}
