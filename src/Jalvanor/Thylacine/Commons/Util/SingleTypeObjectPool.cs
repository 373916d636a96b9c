/*
 * Recycles instances of one reference type. Create pops the most recently returned object and runs
 * the reset callback on it. Only when the stack is empty does it build a new one, through the
 * factory delegate or else the parameterless constructor, and then run the one-time init callback.
 * Destroy pushes objects back, and any callback left null is skipped.
 */
using System;
using System.Collections.Generic;

namespace Jalvanor.Thylacine.Commons.Util
{
	public class SingleTypeObjectPool<T> where T : class, new() {

		private Stack<T> objectStack;
		private New newAction;
		private Action<T> resetAction;
		private Action<T> oneTimeInitAction;

		public SingleTypeObjectPool(int initialBufferSize) : this(initialBufferSize, null) { } 
		public SingleTypeObjectPool(int initialBufferSize, New newAction) : this(initialBufferSize, newAction, null) { }
		public SingleTypeObjectPool(int initialBufferSize, New newAction, Action<T> resetAction) : this(initialBufferSize, newAction, resetAction, null) {  }

		public SingleTypeObjectPool(int initialBufferSize, New newAction, Action<T> resetAction, Action<T> oneTimeInitAction) {
			// The buffer size only sets the stack's starting capacity; no objects are built ahead
			// of time.
			this.objectStack = new Stack<T>(initialBufferSize);
			this.newAction = newAction;
			this.resetAction = resetAction;
			this.oneTimeInitAction = oneTimeInitAction;
		}

		public T Create() {
			var obj = default(T);
			if(objectStack.Count > 0) {
				obj = objectStack.Pop();
				if(resetAction != null) {
					resetAction(obj);
				}
			} else {
				if(newAction != null) {
					obj = newAction();
				} else {
					obj = new T();
				}
				if(oneTimeInitAction != null) {
					oneTimeInitAction(obj);
				}
			}
			return obj;
		}

		/// <summary>
		/// Nothing checks for duplicates, so an object pushed twice is returned by two later Create
		/// calls.
		/// </summary>
		public void Destroy(T obj) {
			objectStack.Push(obj);
		}
		
		public delegate T New();
	}
}
