using UnityEngine;
using System;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Core.Data
{
	/// <summary>
	/// Represents a Question.
	/// The answers property contains all possible answers for this question.
	/// </summary>
	[System.Serializable]
	public class Question
	{
		public string					content						= string.Empty;
		public string					resource					= string.Empty;
		public string					resourceFullVersion			= string.Empty;
		public List< Answer >			answers						= new List< Answer >();
		/// <summary>
		/// The collection which this question belongs to.
		/// </summary>
		public QuestionCollection		collection;
		public int resourceVersion = 1;
		public AssetType resourceType = AssetType.NONE;
		public bool IsLocal = false;

		public bool HasResource ()
		{
			return( resource != null && resource != string.Empty && resource != "N/A" );
		}

		/// <summary>
		/// Gets the types of the question.
		/// </summary>
		/// <value>The types.</value>
		public List<string> types 
		{
			get 
			{
				if (collection == null) return null;

				return collection.types;
			}
		}

		/// <summary>
		/// Gets the QuestionType of the question.
		/// </summary>
		/// <value>The type.</value>
		public QuestionType questionType
		{
			get 
			{
				if (types == null || types.Count == 0)
				{
					return QuestionType.NONE;
				}
				else
				{
					Array questionTypes = Enum.GetValues(typeof(QuestionType));
					foreach (QuestionType type in questionTypes)
					{
						if (types.Contains("" + type))
						{
							return type;
						}
					}
					return QuestionType.NONE;
				}
			}
		}
	}
}
