using System;
using System.Collections;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util {
	/// <summary>
	/// Yield with condition.
	/// </summary>
	public class WaitCondition : IEnumerator {

		/// <summary>
		/// Gets the time since alive.
		/// </summary>
		/// <value>The time since alive.</value>
		public float SinceAlive;

		/// <summary>
		/// The action triggered when completed.
		/// </summary>
		public Action Action;

		/// <summary>
		/// Checks the condition
		/// </summary>
		/// <returns>true if condition is met</returns>
		/// <param name="timeSinceAlive">Time since alive</param>
		public Condition Condition;

		private bool Completed;

		/// <summary>
		/// Initializes a new instance of the <see cref="Jalvanor.Thylacine.Commons.Util.WaitCondition"/> class.
		/// </summary>
		/// <param name="condition">Condition.</param>
		/// <param name="action">Action.</param>
		public WaitCondition(Condition condition, Action action) {
			SinceAlive = 0f;
			this.Condition = condition;
			Action = action;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Jalvanor.Thylacine.Commons.Util.WaitCondition"/> class.
		/// </summary>
		/// <param name="condition">Condition.</param>
		public WaitCondition(Condition condition) {
			SinceAlive = 0f;
			this.Condition = condition;
			Action = null;
		}
		
		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		/// <value>Time alive.</value>
		public object Current {
			get {
				return SinceAlive;
			}
		}
		
		/// <summary>
		/// Advances the enumerator to the next element of the collection.
		/// </summary>
		/// <returns><c>true</c>, if the enumerator was successfully advanced to the next element, <c>false</c> if the enumerator has passed the end of the collection.</returns>
		public bool MoveNext() {
			if(Completed) {
				return false;
			}
			SinceAlive += Time.deltaTime;
			if(Condition(SinceAlive)) {
				if(Action != null) {
					Action();
				}
				Completed = true;
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Sets the enumerator to its initial position, which is before the first element in the collection.
		/// </summary>
		public void Reset() {
			SinceAlive = 0f;
			Completed = false;
		}
	}
}
