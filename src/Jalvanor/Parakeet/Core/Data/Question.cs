using UnityEngine;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Core.Data
{
	[System.Serializable]
	public class Question
	{
		public string					content						= string.Empty;
		public string					resource					= string.Empty;
		public string					resourceFullVersion			= string.Empty;
		public List< Answer >			answers						= new List< Answer >();
		public QuestionCollection		collection;

		public bool HasResource ()
		{
			return( resource != null && resource != string.Empty && resource != "N/A" );
		}

		public AssetType resourceType
		{
			get
			{
				if( resourceFullVersion == "N/A" ) return AssetType.Undefined;

				string[] justDotSplitted = resourceFullVersion.Split( '.' );
				string uncutExtension = justDotSplitted[justDotSplitted.Length - 1];

				string[] extensionSplitted = uncutExtension.Split( ':' );
				string extension = extensionSplitted[0];

				switch( extension )
				{
					case "png":
					case "jpg":
						return AssetType.Image;

					case "mp4":
						return AssetType.Video;

					case "mp3":
						return AssetType.Audio;
				}

				Debug.LogError( "Question:resourceType : extension " + extension + " has unknown type!" );
				return AssetType.Undefined;
			}
			set
			{
			}
		}

		public int resourceVersion
		{
			get
			{
				string[] semiColonCut = resourceFullVersion.Split( ':' );
				return int.Parse( semiColonCut[ semiColonCut.Length - 1 ] );
			}
			set
			{
			}
		}
	}
}
