/*
 * Maps a numeric index to a Categories value by matching it against each member's integer value.
 */
using Jalvanor.Parakeet.Core.Data;

using UnityEngine;

namespace Jalvanor.Parakeet.UI
{

	/// <summary>
	/// 	This maps the index of the Category to the Category model.
	/// 
	/// 	When you add a new Category, also add it to this list, or you will get 
	/// 	incorrect category
	/// </summary>
	/// 
	public class CategoryModel : ICategoryModel
	{

		public Categories GetModel(int index)
		{

			// For example, index 2 equals (int)Categories.NinetiesNillies and returns it, while 4
			// or -1 match no case and fall through to UNDEFINED.
			switch (index)
			{
				//-------------------------------------------------------------------------
				// ORDER OF ENUM IS VITAL

				case (int)Categories.BigHits:

					return Categories.BigHits;

				case (int)Categories.MNM1000:

					return Categories.MNM1000;

				case (int)Categories.NinetiesNillies:
					return Categories.NinetiesNillies;

				case (int)Categories.SingYourSong:
					return Categories.SingYourSong;

				default:

					return Categories.UNDEFINED;

			}


		}
	}

}
