/*
 * Tracks a two-finger gesture and reports its transform through static events. Initialize creates
 * a BaseCard once. StartTracking runs a per-frame routine that claims the first two fingers to
 * touch down and feeds both positions to the card. The routine raises OnBegan when the pair forms,
 * OnChanged on later frames and OnEnded when a claimed finger lifts. StopTracking or Terminate
 * ends the routine, and Reset frees both claims and reports the card's world position through
 * OnEnded.
 */
using UnityEngine;
using System.Collections;
using Jalvanor.Thylacine.Input.Commons;

namespace Jalvanor.Thylacine.Input.XRay
{
	public static class XRay
	{
		private enum State
		{
			Unknown,
			Began,
			Changed,
			Ended
		}
		
		private static TransformUpdate onBegan;
		public static event TransformUpdate OnBegan
		{
			add{ onBegan += value; }
			remove{ onBegan -= value; }
		}
		
		private static TransformUpdate onChanged;
		public static event TransformUpdate OnChanged
		{
			add{ onChanged += value; }
			remove{ onChanged -= value; }
		}
		
		private static TransformUpdate onEnded;
		public static event TransformUpdate OnEnded
		{
			add{ onEnded += value; }
			remove{ onEnded -= value; }
		}

		/// <summary>
		/// Finger ids claimed for the pair; -1 marks a free slot.
		/// </summary>
		private static int touch1 = -1;
		private static int touch2 = -1;
		private static BaseCard card = null;
		public static BaseCard BaseCard { get {return card;} }
		
		/// <summary>
		/// Initialize must run before StartTracking; Terminate clears the card so Initialize can
		/// create a new one.
		/// </summary>
		public static bool Initialized { get{ return card != null;} }
		private static ICoroutineHandle trackingHandle;

		/// <summary>
		/// Determines whether tracking is in progress.
		/// </summary>
		/// <value><c>true</c> if tracking; otherwise, <c>false</c>.</value>
		public static bool IsTracking{ get{ return trackingHandle != null;} }
		
		/// <summary>
		/// Initialize the specified cardWidth and cardHeight, basePoint1 and basePoint2.
		/// </summary>
		/// <param name="cardWidth">Card width.</param>
		/// <param name="cardHeight">Card height.</param>
		/// <param name="basePoint1">Base point1.</param>
		/// <param name="basePoint2">Base point2.</param>
		public static void Initialize(float cardWidth, float cardHeight, Vector2 basePoint1, Vector2 basePoint2)
		{
			if(Initialized)
			{
				// Later calls are ignored, so new card sizes need Terminate first.
				return;
			}
			card = new BaseCard(cardWidth, cardHeight, basePoint1, basePoint2);
		}

		public static void Terminate()
		{
			StopTracking();
			card = null;
		}

		/// <summary>
		/// Starts the tracking.
		/// </summary>
		public static void StartTracking()
		{
			if(!Initialized)
			{
				Debug.LogError("X-Ray: Can't start tracking when not initialized yet.");
				return;
			}
			if(IsTracking)
			{
				Debug.LogWarning("X-Ray: Can't start tracking when already tracking.");
				return;
			}
			trackingHandle = Coroutines.Singleton.StartRoutine(Update(), null);
		}

		/// <summary>
		/// Stops the tracking.
		/// </summary>
		public static void StopTracking()
		{
			if(trackingHandle != null)
			{
				trackingHandle.StopRoutine();
				trackingHandle = null;
			}
			else
			{
				Debug.LogError("XRay:StopTracking : Cannot stop coroutine because trackingHandle is null");
			}
			// Reset runs even when no routine was active, so OnEnded can still fire.
			Reset();
		}
		
		public static void Reset()
		{
			touch1 = -1;
			touch2 = -1;
			
			if(card == null)
			{
				return;
			}
			
			if (onEnded != null)
			{
				// Reports WorldPosition, whereas the routine's events pass Position.
				onEnded(card.WorldPosition, card.AngleDeg, card.WorldScale);
			}
		}
		
		private static IEnumerator Update()
		{
			// Skips the frame in which tracking started.
			yield return null;
			while (IsTracking)
			{
				State state = State.Unknown;
				Touch? t1 = null;
				Touch? t2 = null;

				foreach (Touch touch in UnityEngine.Input.touches)
				{
					if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{
						if(touch1 == touch.fingerId)
						{
							t1 = touch;
						}
						else if(touch2 == touch.fingerId)
						{
							t2 = touch;
						}
						else
						{
							// Only a touch that begins this frame can claim a free slot; a third
							// finger is ignored while both slots are held.
							if(touch.phase == TouchPhase.Began)
							{
								bool setTouch = false;
								if(touch1 == -1)
								{
									setTouch = true;
									touch1 = touch.fingerId;
									t1 = touch;
								}
								else if(touch2 == -1)
								{
									setTouch = true;
									touch2 = touch.fingerId;
									t2 = touch;
								}
								
								// Began is reported only when this touch completes the pair, for
								// example when the second finger lands.
								if(touch1 != -1 && touch2 != -1 && setTouch)
								{
									state = State.Began;
								}
							}
						}
					}
					else
					{
						// If user lost his touch, reset
						if(touch1 == touch.fingerId || touch2 == touch.fingerId)
						{
							// Losing either finger resets the card and frees only that slot, so
							// the remaining finger stays claimed and a new finger forms a fresh
							// pair.
							card.Reset();
							state = State.Ended;
							
							if(touch1 == touch.fingerId)
							{
								touch1 = -1;
							}
							else if(touch2 == touch.fingerId)
							{
								touch2 = -1;
							}
						}
					}
				}
				
				// A held pair with no other event this frame counts as Changed.
				if(touch1 != -1 && touch2 != -1 && state == State.Unknown)
				{
					state = State.Changed;
				}
				
				if(t1 != null && t2 != null)
				{
					// The transform updates only when both claimed fingers are present in this
					// frame.
					card.CalculateTransform(((Touch)t1).position,((Touch)t2).position);
				}

				switch(state)
				{
					case State.Began:
						if(onBegan != null)
						{
							onBegan(card.Position, card.AngleDeg, card.WorldScale);
						}
						break;
					case State.Changed:
						if(onChanged != null)
						{
							onChanged(card.Position, card.AngleDeg, card.WorldScale);
						}
						break;
					case State.Ended:
						if(onEnded != null)
						{
							onEnded(card.Position, card.AngleDeg, card.WorldScale);
						}
						break;
				}
				
				yield return null;
			}
		}
	}
}
