/*
 * A weighted group of questions tagged with type names, from which the first matching QuestionType
 * is derived.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Jalvanor.Parakeet.Core.Data
{
	/// <summary>
	/// Represents a QuestionCollection.
	/// </summary>
	[System.Serializable]
	public class		QuestionCollection
	{
		public string					name						= string.Empty;
		public float					ratio						= 25f;
        public List< string >           types                       = new List< string >();

		/// <summary>
		/// Left out of serialization; Domain fills this list when loading.
		/// </summary>
		[NonSerialized]
		public List< Question >			questions					= new List< Question >();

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
					// Enum.Parse throws on a name that is not a QuestionType member; numeric
					// strings parse even without a matching member, which IsDefined skips. No
					// entries gives NONE.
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
		/// True for video and audio collections; Category.Next uses this to switch to local
		/// questions when offline.
		/// </summary>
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
}
