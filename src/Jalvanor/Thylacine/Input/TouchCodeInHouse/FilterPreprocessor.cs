/*
 * Thins a gesture example's touch points before recognition. It marks points outside an optional
 * screen area, points too close to an already kept point, points near the screen border, and then
 * any surplus beyond maxPoints. It then deletes the marked points and writes the survivors back
 * into the example. Marks live in bool arrays indexed like the original list, so indices stay
 * stable until a single backwards removal pass. The example is rewritten only when at least
 * maxPoints points survive; otherwise processExample returns false and leaves it unchanged.
 */
using UnityEngine;
using Amigo;
using System.Collections.Generic;

namespace Jalvanor.Thylacine.Input.TouchCodeInHouse
{
	public class FilterPreprocessor : IPreprocessor
	{
		public static readonly string NAME = "FilterPreprocessor";
		/// <summary>
		/// Screen-pixel rectangle that points must fall inside; null skips the area check.
		/// </summary>
		public Rect? area = null;
		/// <summary>
		/// Serves both as the minimum the input must have and as the cap the output is cut down to.
		/// </summary>
		public int maxPoints = 5;

	    public FilterPreprocessor() : base(NAME)
	    {
	    }

		public override bool processExample( Gesture parent, GestureExample example )
		{
			if(example.points.Length < maxPoints)
			{
				Debug.LogError("TouchCodeFilterPreprocessor : input didn't contain at least " + maxPoints + " points!");
				return false;
			}

			List<Vector3> workPoints = new List<Vector3>();
			workPoints.AddRange(example.points);

			// remove unnecessary points
			int count = workPoints.Count;

			// nothing kept or removed yet
			bool [] kept = new bool[count];
			bool [] removed = new bool[count];
			int removedCount = 0;
			for(int cnt =0; cnt < count; cnt++)
			{
				kept[cnt] = false;
				removed[cnt] = false;
			}

			// remove invalid positions across screen
			if(area != null)
			{
				for(int cnt = 0; cnt < count; cnt++)
				{
					if(!((Rect)area).Contains(workPoints[cnt]))
					{
						removed[cnt] = true;
						Debug.Log("TouchCodeFilterPreprocessor:processExample : Removed screenpos not in provided area");
					}
				}
			}

			// get rid of points that are too close to others
			for(int cnt = 0; cnt < count; cnt++)
			{
				if(kept[cnt] || removed[cnt])
				{
					// carry on
				}
				else
				{
					// Dividing by the screen size makes the 0.03 threshold a fraction of width and
					// height, while z stays raw. Example: on a 1000 by 800 screen, points at x 100
					// and x 120 with equal y are 0.02 apart, so the later one is marked removed.
					Vector3 primaryPoint = new Vector3(workPoints[cnt].x / Screen.width, workPoints[cnt].y / Screen.height, workPoints[cnt].z);
					for(int second = 0; second < count; second++)
					{
						if(!(kept[second] || removed[second]) && cnt != second)
						{
							Vector3 secondPoint = new Vector3(workPoints[second].x / Screen.width, workPoints[second].y / Screen.height, workPoints[second].z);
							float dist = Vector3.Distance(primaryPoint, secondPoint);

							// arbitrary distance measurement
							if( dist < 0.03f)
							{
								Debug.LogWarning("TouchCodeFilterPreprocessor:processExample : Too close neighbour");
								removed[second] = true;
								removedCount++;
							}
						}
					}
					// Marking the visited point kept stops any later point from removing it, so
					// when two points are close the one with the lower index survives.
					kept[cnt] = true;
				}
			}

			if((count - removedCount) > maxPoints)
			{
				// clear the points on the screen edge first
				for(int cnt = 0; cnt < count; cnt++)
				{
					if(((count-removedCount) <= maxPoints))
					{
						break;
					}
					else
					{
						// already removed
						if(removed[cnt])
						{

						}
						// prefer removing points on screen edge
						else if(OnEdge(workPoints[cnt]))
						{
							Debug.LogWarning("TouchCodeFilterPreprocessor:processExample : Removed screenpos on edge " + workPoints[cnt]);
							removed[cnt] = true;
							removedCount++;
						}
					}
				}

				// Keeps the first maxPoints unremoved points in list order and marks every later
				// point removed, because force switches on right after the maxPoints-th survivor
				// is counted. Example: with maxPoints 5 and seven survivors, the sixth and seventh
				// are dropped.
				if((workPoints.Count - removedCount) > maxPoints)
				{
					// simply cut off the list to max amount
					int remainingCount = 0;
					bool force = false;
					for(int cnt = 0; cnt < workPoints.Count; cnt++)
					{
						if(!removed[cnt])
						{
							remainingCount++;
						}

						if(force)
						{
							removed[cnt] = true;
							Debug.LogWarning("TouchCodeFilterPreprocessor:processExample : Removed screenpos because too many " + workPoints[cnt]);
						}

						if(remainingCount >= maxPoints)
						{
							force = true;
						}
					}
				}
			}

			// do real removal by starting from back and removing the points marked removed from workspace
			for(int cnt = count-1; cnt >= 0; cnt--)
			{
				if(removed[cnt])
				{
					// Walking backwards keeps the lower indices valid while RemoveAt shifts the
					// later elements.
					workPoints.RemoveAt(cnt);
				}
			}

			if(workPoints.Count < maxPoints)
			{
				Debug.LogError("TouchCodeFilterPreprocessor:processExample : no " + maxPoints +" input points left after filtering original " + count + ", disregarding input");
				return false;
			}

			// Only on success does the example receive the filtered points; the caller sees the
			// change through the same object.
			example.points = workPoints.ToArray();
			return true;
		}

		/// <summary>
		/// Reports whether a pixel position lies within 5% of any screen border, measured after
		/// dividing by screen width and height. For example, x 40 on a 1000-wide screen gives 0.04,
		/// which counts as the left edge.
		/// </summary>
		protected bool OnEdge(Vector3 screenPos)
		{	
			float FRAME_X_LEFT = 0.05f;
			float FRAME_X_RIGHT = 0.95f;
			
			float FRAME_Y_TOP = 0.95f;
			float FRAME_Y_BOTTOM = 0.05f;

			Vector3 primaryPoint = new Vector3(screenPos.x / Screen.width, screenPos.y / Screen.height, screenPos.z);
			
			bool isOnEdge = primaryPoint.x < FRAME_X_LEFT || primaryPoint.x > FRAME_X_RIGHT;
			isOnEdge = isOnEdge || (primaryPoint.y < FRAME_Y_BOTTOM || primaryPoint.y > FRAME_Y_TOP);
			
			return isOnEdge;
		}
	}
}
