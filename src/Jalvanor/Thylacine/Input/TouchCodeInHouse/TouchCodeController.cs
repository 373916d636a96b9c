/*
 * Drives touch-pattern recognition. The constructor builds a preprocessing chain with the filter
 * first, LoadPatterns trains the recognizer with the gestures plus optional rotated copies, and
 * StartTracking launches a per-frame routine that gathers touch positions and passes them to
 * Recognize. Recognize needs a successful LoadPatterns first, since _initialized gates it. It
 * raises OnDetected and OnDetectedFull only when the first score entry meets minimalScore. The
 * filter's area field is shared state, set by StartTracking and read during preprocessing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Jalvanor.Thylacine.Input.TouchCodeInHouse
{
	public class TouchCodeController
	{
		protected System.Action onDetectionBegan;
		protected Detected onDetected;
		protected DetectedFull onDetectedFull;
		protected System.Action onDetectionEnded;
		public delegate void Detected(string mainName, string subName, float score);
		public delegate void DetectedFull(Amigo.ScoreList results);

		/// <summary>
		/// _detecting is true from a frame with at least five touches until the next frame with
		/// none; it drives the began and ended events.
		/// </summary>
		protected bool _initialized, _tracking, _detecting;

		public event System.Action OnDetectionBegan
		{
			add{ onDetectionBegan += value; }
			remove{ onDetectionBegan -= value; }
		}
		
		public event Detected OnDetected
		{
			add{ onDetected += value; }
			remove{ onDetected -= value; }
		}
		
		public event DetectedFull OnDetectedFull
		{
			add{ onDetectedFull += value; }
			remove{ onDetectedFull -= value; }
		}
		
		public event System.Action OnDetectionEnded
		{
			add{ onDetectionEnded += value; }
			remove{ onDetectionEnded -= value; }
		}

		public bool IsInitialized { get{ return _initialized; } }
		public bool IsTracking { get{ return _tracking; } }
		public bool IsDetecting { get{ return _detecting; } }

		protected ICoroutineHandle detectionRoutine;

		public Amigo.ScoreList lastResult;

		/// <summary>
		/// Threshold that the first entry of a result's scores must reach for events to fire;
		/// StartTracking can overwrite it.
		/// </summary>
		public float minimalScore = 0.92f;

		public TouchCodeController()
		{
			_recognizer = new Amigo.Recognizer();
			// The filter is added first, ahead of the angle sort, resampling, scaling and
			// translation steps.
			Amigo.PreprocessorChain chain = new Amigo.PreprocessorChain();
			_filter = new FilterPreprocessor();
			chain.Add( _filter ); // filter input points
			chain.Add(new Amigo.SortByAnglePreprocessor());
		    chain.Add(new Amigo.ResamplePreprocessor());
		    chain.Add(new Amigo.ScalePreprocessor());
		    chain.Add(new Amigo.TranslateToOriginPreprocessor());
			_recognizer.preprocessorChain = chain;
		}
		
		/// <summary>
		/// Each requested Right, Top or Left flag adds a copy of every gesture rotated by 90, 180
		/// or 270 degrees, keeping the original mainName and using the orientation as subName. The
		/// unrotated gestures are kept only when Bottom is requested. Example: two gestures with
		/// Right and Bottom train four gestures. Returns false on unreadable JSON or when nothing
		/// is left to train.
		/// </summary>
		public bool LoadPatterns(string patternJSONsource, Orientations requiredOrientations = Orientations.All)
		{
			List<Amigo.Gesture> gestures = Amigo.GestureJSONReader.ReadGestures(patternJSONsource);

			if(gestures == null)
			{
				return false;
			}

			// calculate default and any other orientation gestures
			Dictionary<string, float> extraOrientations = new Dictionary<string, float>();
			if( (requiredOrientations & Orientations.Right) == Orientations.Right)
			{
				extraOrientations.Add("Right", 90);
			}
			if( (requiredOrientations & Orientations.Top) == Orientations.Top)
			{
				extraOrientations.Add("Top", 180);
			}
			if( (requiredOrientations & Orientations.Left) == Orientations.Left)
			{
				extraOrientations.Add("Left", 270);
			}

			List<Amigo.Gesture> rotatedGestures = new List<Amigo.Gesture>();
			if(extraOrientations.Keys.Count > 0)
			{
				foreach(Amigo.Gesture gest in gestures)
				{
					foreach(string extraOrientation in extraOrientations.Keys)
					{
						Amigo.Gesture rotated = new Amigo.Gesture();
						rotated.mainName = gest.mainName;
						rotated.subName = extraOrientation;
						rotated.numberOfStrokes = gest.numberOfStrokes;

						foreach(Amigo.GestureExample originalExample in gest.examples)
						{
							Amigo.GestureExample rotatedExample = new Amigo.GestureExample();
							rotatedExample.points = Amigo.Toolkit.RotateBy(originalExample.points, extraOrientations[extraOrientation]);
							rotated.examples.Add(rotatedExample);
						}
						rotatedGestures.Add(rotated);
					}
				}
			}

			// if bottom orientations is required, add the already existing gestures, if not -> delete
			if( (requiredOrientations & Orientations.Bottom) != Orientations.Bottom)
			{
				// Clearing after the rotation loop still leaves the rotated copies, which were
				// already built from these gestures.
				gestures.Clear();
			}

			// merge
			if(rotatedGestures != null && rotatedGestures.Count > 0)
			{
				gestures.AddRange(rotatedGestures);
			}

			if(gestures != null && gestures.Count > 0)
			{
				_recognizer.Train(gestures);
				_initialized = true;
			}
			else
			{
				_initialized = false;
			}
			return _initialized;
		}

		public void UnloadAllPatterns()
		{
			_recognizer.trainedGestures.Clear();
		}

		/// <summary>
		/// Uses the whole screen as the tracking area.
		/// </summary>
		public void StartTracking(float? minimalScore = null)
		{
			StartTracking(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), minimalScore);
		}

		/// <summary>
		/// Restarts tracking if it is already running, so one detection routine is active at a
		/// time; when no patterns are loaded it only logs.
		/// </summary>
		public void StartTracking(Rect screenArea, float? minimalScore = null)
		{
			if(!_initialized)
			{
				Debug.LogError("TouchCodeController:StartTracking : please add at least 1 pattern to be detected through LoadPatterns()!");
				return;
			}

			if(_tracking)
			{
				StopTracking();
			}

			if(minimalScore != null)
			{
				this.minimalScore = (float)minimalScore;
			}

			_tracking = true;


			// Points outside this rectangle are dropped by the filter during recognition.
			_filter.area = screenArea;

			//detection started in DetectionRoutine
			detectionRoutine = Coroutines.Singleton.StartRoutine(DetectionRoutine(), null);
		}
		
		public void StopTracking()
		{
			_tracking = false;
			
			if(detectionRoutine != null)
			{
				detectionRoutine.StopRoutine();
			}
			detectionRoutine = null;
		}
		
		protected IEnumerator DetectionRoutine()
		{
			// Runs once per frame until StopTracking clears _tracking and stops the routine.
			while(_tracking)
			{
                List<Vector3> positions = new List<Vector3>();
				if(UnityEngine.Input.touches.Length > 0)
				{
					foreach(Touch touch in UnityEngine.Input.touches)
					{
						positions.Add(touch.position);
					}
				}

				// detection begin?
				if(!_detecting && positions.Count >= 5) // at least 5 points for recognition!
				{
					// Began fires once per touch session, at the first frame with five or more
					// touches.
					_detecting = true;

					if(onDetectionBegan != null)
					{
						onDetectionBegan();
					}
				}

				// detection end?
				else if(_detecting && positions.Count <= 0) // no touches
				{
					// Ended fires only after every finger lifts, not when the count merely drops
					// below five.
					_detecting = false;

					if(onDetectionEnded != null)
					{
						onDetectionEnded();
					}
				}

				// Recognition is attempted every frame, even outside a detection session;
				// Recognize itself returns early below maxPoints touches.
				Recognize(positions);
				yield return null;
			}
		}


		public Amigo.Recognizer Recognizer {get {return _recognizer;}}

		public void Recognize(List<Vector3> screenPositions)
		{
			// not initialized? no point running filtering
			if(!_initialized)
			{
				return;
			}

			// Inputs with fewer points than the filter's maxPoints cannot pass filtering, so they
			// are skipped before a gesture is built.
			if(screenPositions.Count < _filter.maxPoints)
			{
				return;
			}
			
			Amigo.Gesture input = new Amigo.Gesture();
			Amigo.GestureExample gameInput = new Amigo.GestureExample();
			gameInput.points = screenPositions.ToArray();
			input.examples.Add(gameInput);
			
			Recognize(input);
		}

		/// <summary>
		/// Only the first score entry is checked. On a pass, both events fire with it and
		/// lastResult is updated; a failing or null result leaves lastResult as it was.
		/// </summary>
		public void Recognize(Amigo.Gesture gesture)
		{
			Amigo.ScoreList result = _recognizer.Recognize(gesture);
			
			if(result == null)
			{
				return;
			}
			
			if(result.scores[0].amount >= minimalScore)
			{
				if(onDetected != null)
				{
					onDetected(result.scores[0].gesture.mainName, result.scores[0].gesture.subName, result.scores[0].amount);
				}

				if(onDetectedFull != null)
				{
					onDetectedFull(result);
				}

				lastResult = result;
			}
		}
		protected Amigo.Recognizer _recognizer;
		protected FilterPreprocessor _filter;
	}
}
