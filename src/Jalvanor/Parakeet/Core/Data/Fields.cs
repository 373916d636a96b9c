/*
 * Key names of the quiz JSON, used by Domain both when reading and when writing, so changing a
 * value changes the data format in both directions.
 */
using UnityEngine;

namespace Jalvanor.Parakeet.Core.Data
{
	public class Fields
	{
		public const string DataFormatVersion					= "DataFormatVersion";
		public const string Locale								= "Locale";
		public const string Categories							= "Categories";
		public const string Name								= "Name";
		public const string QuestionCollections					= "QuestionCollections";
		public const string Types								= "Types";
		public const string Ratio								= "Ratio";
		public const string Questions							= "Questions";
		/// <summary>
		/// Question names the text of one question, while Questions names the list that holds them.
		/// </summary>
		public const string Question							= "Question";
		public const string Resource							= "Resource";
		public const string ResourceFullVersion					= "ResourceFullVersion";
		public const string Answers								= "Answers";
	}
}
