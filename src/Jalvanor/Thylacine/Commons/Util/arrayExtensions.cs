/*
 * Returns a new array one longer than original, with itemToAdd at the end. original is left
 * unchanged, so callers must keep the returned array.
 */
using UnityEngine;
namespace Jalvanor.Thylacine.Commons.Util
{	
	public static class ArrayExtensions
	{
		
		public static T[] Push<T>( this T[] original, T itemToAdd )
		{
			T[] pushedArray = new T[original.Length + 1];
			
			for(int i = 0; i < original.Length; i++)
			{
				pushedArray[i] = original[i];
			}

			pushedArray[pushedArray.Length - 1] = itemToAdd;
			
			return pushedArray;
		}
		
	}
}
