using UnityEngine;
using System.Collections.Generic;

namespace Jalvanor.Parakeet.Core.Data
{
	[System.Serializable]
	public class		QuestionCollection
	{
		public string					name						= string.Empty;
		public float					ratio						= 25f;
        public List< string >           types                       = new List< string >();

		public List< Question >			questions					= new List< Question >();

        public QuestionType Type
        {
			get
			{
				if( types.Count == 0 ) return QuestionType.Undefined;
				return (QuestionType)System.Enum.Parse( typeof( QuestionType ) , types[0] );
			}
		}

		public bool RequiresConnectivity
		{
			get
			{
				if( Type == QuestionType.MultipleVideo || Type == QuestionType.MultipleAudio )
				{
					return true;
				}
				return false;
			}
		}
	}

	public enum QuestionType
	{
		Undefined = 0,
		ChallengePlayer, /* order does matter!! */
		MultipleText,
		MultipleVideo, /* don't */
		MultipleAudio, /* change */
		LookingGlass /* this... */
	}
}
