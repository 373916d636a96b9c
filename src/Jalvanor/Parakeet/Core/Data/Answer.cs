/*
 * Holds one answer choice: its text, display colour and whether it is the correct one.
 */
using UnityEngine;

namespace Jalvanor.Parakeet.Core.Data
{
	[System.Serializable]
	public class 	Answer
	{
		public string		content			= string.Empty;
		public Color		answerColor		= Color.black;
		public bool			isCorrect		= false;
	}
}
