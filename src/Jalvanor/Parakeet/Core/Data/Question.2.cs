using UnityEngine;
using System;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Parakeet.Core.Data
{
	/// <summary>
	/// Represents a QuestionCollection.
	/// </summary>
	[Serializable]
	public class QuestionCollection
	{
		public float ratio = 0;
		public string name = string.Empty;
		public List<string> types = new List<string>();

		[NonSerialized]
		public List<Question> questions = new List<Question>();

		/// <summary>
		/// Gets the QuestionType of the QuestionCollection.
		/// </summary>
		/// <value>The type.</value>
		public QuestionType Type
		{
			get 
			{
				foreach (var type in types)
				{
					QuestionType t = (QuestionType) Enum.Parse(typeof(QuestionType), type);
					if (Enum.IsDefined(typeof(QuestionType), t))
					{
						return t;
					}
				}

				return QuestionType.NONE;
			}
		}

		/// <summary>
		/// Determines whether this instance requires a connection to complete.
		/// </summary>
		/// <returns><c>true</c> if this instance requires connection; otherwise, <c>false</c>.</returns>
		public bool RequiresConnectivity 
		{
			get 
			{
				return types.Contains(QuestionType.MultipleAudio.ToString()) || types.Contains(QuestionType.MultipleVideo.ToString());
			}
		}
	}

	/// <summary>
	/// Represents a Question.
	/// The answers property contains all possible answers for this question.
	/// </summary>
	[Serializable]
	public class Question
	{
		/// <summary>
		/// The collection which this question belongs to.
		/// </summary>
		[NonSerialized]
		public QuestionCollection collection;
		public string content = string.Empty;
		public List<Answer> answers = new List<Answer>();

		public string resource = string.Empty;
		public string resourceFullVersion = string.Empty;
		public int resourceVersion = 1;
		public AssetType resourceType = AssetType.NONE;
		public bool IsLocal = false;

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
					foreach (QuestionType ok in questionTypes)
					{
						if (types.Contains("" + ok))
						{
							return ok;
						}
					}
					return QuestionType.NONE;
				}
			}
		}

		/// <summary>
		/// Determines whether this instance has resource.
		/// </summary>
		/// <returns><c>true</c> if this instance has resource; otherwise, <c>false</c>.</returns>
		public bool HasResource()
		{
			return (!string.IsNullOrEmpty(resource) && resourceType != AssetType.NONE);
		}


	}

}
