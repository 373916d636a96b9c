/*
 * Shuffles any IList in place with Fisher–Yates swaps, using either a cryptographic generator or a
 * caller-supplied System.Random, picks a random element with UnityEngine.Random, and offers push
 * and pop at both ends of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Jalvanor.Thylacine.Commons.Util {

public static class ListExtensions {
	
	public static void Shuffle<T>(this IList<T> list) {  
	    System.Security.Cryptography.RNGCryptoServiceProvider provider = new System.Security.Cryptography.RNGCryptoServiceProvider();
	    int n = list.Count;
	    while (n > 1) 
	    {
	        byte[] box = new byte[4];
	        // Draws at or above n*(UInt32.MaxValue/n) are redrawn so that every remainder modulo n is
	        // equally likely. For example, with n=10 the limit is 4294967290, so 6 values are redrawn.
	        do provider.GetBytes(box);
	        while (!(BitConverter.ToUInt32(box, 0) < n * (UInt32.MaxValue / n)));
	        int k = (int)(BitConverter.ToUInt32(box, 0) % n);
	        n--;
	        T value = list[k];
	        list[k] = list[n];
	        list[n] = value;
	    }
	    provider.Dispose();
	}
	
	public static void Shuffle<T>(this IList<T> list, System.Random rnd) 
	{  
	    int n = list.Count;
	    while (n > 1) 
	    {
	        n--;
	        // n has already been decremented, so k ranges over 0..n inclusive and an element may
	        // keep its own place.
	        int k = rnd.Next(n + 1);
	        T value = list[k];
	        list[k] = list[n];
	        list[n] = value;
	    }
	}
	
	public static T GetRandom<T>(this IList<T> list)
	{
		// Range's integer form excludes the upper bound, so every index is reachable. An empty
		// list returns default(T), which is null for reference types.
		return list.Count>0 ? list[UnityEngine.Random.Range(0,list.Count)] : default(T);
	}

	/// <summary>
	/// Pops the front of the lists. Must not be empty!
	/// </summary>
	public static T PopFront<T>(this IList<T> list) {
		T t = list[0];
		list.RemoveAt(0);
		return t;
	}
	/// <summary>
	/// Pushes to the front of the list
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='item'>
	/// Item.
	/// </param>
	public static void PushFront<T>(this IList<T> list, T item) {
		list.Insert(0,item);
	}
	/// <summary>
	/// Pops the back of the lists. Must not be empty!
	/// </summary>
	public static T PopBack<T>(this IList<T> list) {
		T t = list[list.Count-1];
		list.RemoveAt(list.Count-1);
		return t;
	}
	/// <summary>
	/// Pushes to the back of the list
	/// </summary>
	/// <param name='list'>
	/// List.
	/// </param>
	/// <param name='item'>
	/// Item.
	/// </param>
	public static void PushBack<T>(this IList<T> list, T item) {
		list.Add(item);
	}
	
}
}
