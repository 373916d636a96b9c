/*
 * Debug screen for recording and testing touch patterns. Start loads the patterns saved under the
 * "data" user-data key, Bottom orientation only, into the shared controller and switches to
 * Training if that fails. Each frame, Update collects touches, marks them on screen and runs a
 * separate FilterPreprocessor to produce currentPoints. In Training, the OnGUI panel can add that
 * snapshot to rawExamples and save it back under the same key. In Recognition, the controller's
 * own routine detects patterns and OnCodeDetected draws the input beside the best matching
 * example.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Thylacine.Input.TouchCodeInHouse
{
	public class TouchCodeTrainingSuite : MonoBehaviour
	{
		public enum Mode 
		{
			NONE = -1,
			Recognition = 1,
			Training = 2
		}
		public Mode currentMode = Mode.Recognition;
		/// <summary>
		/// Set after a detection or a captured training sample, and cleared in the first frame with
		/// no touches.
		/// </summary>
		public bool waitForReset;
		/// <summary>
		/// When true, Update keeps filtering touches even while waiting for reset.
		/// </summary>
		public bool continuous;

		//recognition
		private List<Amigo.Gesture> rawExamples = new List<Amigo.Gesture>();

		public int maxTouches;
		/// <summary>
		/// Holds at most five visualizers marked keep; older ones are released so they expire on
		/// their own.
		/// </summary>
		private Queue<TouchDebugVisualizer> keeps = new Queue<TouchDebugVisualizer>();
		public string lastRecognized = string.Empty;
		/// <summary>
		/// Time at which the current maxTouches was reached; the value resets once it is more than
		/// two seconds old.
		/// </summary>
		public float maxTouchesTime = -1;

		//training
		public string exampleName = string.Empty;
		public List<Vector3> currentPoints = new List<Vector3>();

		protected Vector2 gestureScroll;

		private void Start()
		{
			bool loaded = TouchCode.Singleton.LoadPatterns(Config.Singleton.UserData.GetString("data", string.Empty), Orientations.Bottom);
			if(!loaded)
			{
				Debug.LogError("TouchCodeTrainingSuite:Start : LoadPatterns failed! TouchCode not initialized! Train some gesture examples first, then re-start the app");
				currentMode = Mode.Training;
			}
			else
			{
				// Parsed independently of the controller's copy, giving gesture objects that the
				// training panel edits and saves.
				rawExamples = Amigo.GestureJSONReader.ReadGestures(Config.Singleton.UserData.GetString("data",string.Empty));

				// Overrides the controller's default threshold for this screen.
				TouchCode.Singleton.minimalScore = 0.8f;

				TouchCode.Singleton.OnDetectedFull += OnCodeDetected;

				if(currentMode == Mode.Recognition)
				{
					TouchCode.Singleton.StartTracking();
				}
			}
		}

		private void OnDestroy()
		{
			TouchCode.Singleton.OnDetectedFull -= OnCodeDetected;
		}

		public void OnCodeDetected(Amigo.ScoreList scores)
		{
			waitForReset = true;

			lastRecognized = string.Empty + scores.scores[0].gesture.mainName + "_" + scores.scores[0].gesture.subName + " @ " + scores.scores[0].amount;
			Debug.Log ("TouchCodeTrainingSuite:OnCodeDetected : successfully detected! " + lastRecognized);

			// The first draw clears all existing visualizers; the red best example is drawn
			// without clearing so both sets stay visible.
			DrawProcessedPoints(scores.input.examples[0].points, Color.green);
			DrawProcessedPoints(scores.scores[0].bestExample.points, Color.red, false);

		}

		private void Update()
		{
			List<Vector3> screenPositions = new List<Vector3>();
			if(UnityEngine.Input.touches.Length > 0)
			{
				foreach(Touch touch in UnityEngine.Input.touches)
				{
					screenPositions.Add(touch.position);
				}
			}

			// score of maxTouches
			if(Time.time - maxTouchesTime > 2f)
			{
				// Example: six touches at time 10 set the max to 6; at time 12.5 with three
				// touches, the max resets to 0 and then becomes 3.
				maxTouches = 0;
			}
			if(screenPositions.Count > maxTouches)
			{
				maxTouches = screenPositions.Count;
				maxTouchesTime = Time.time;
			}

			if(screenPositions.Count == 0)
			{
				// Lifting every finger ends the wait.
				waitForReset = false;
			}

			if(!waitForReset)
			{
				foreach(Vector3 pos in screenPositions)
				{
					TouchDebugVisualizer visualizer = DrawPoint(pos);
					// Every new marker starts kept, but beyond five the oldest loses keep and
					// disappears three seconds after its creation.
					if(keeps.Count >= 5)
					{
						TouchDebugVisualizer oldOne = keeps.Dequeue();
						oldOne.keep = false;
					}
					keeps.Enqueue(visualizer);
				}
			}

			if(!waitForReset || continuous)
			{
				if(screenPositions != null && screenPositions.Count >= 5)
				{
					// A fresh filter with no area and the default cap of five, separate from the
					// controller's filter, so no screen-area clipping applies here.
					FilterPreprocessor pp = new FilterPreprocessor();
					Amigo.Gesture g = new Amigo.Gesture();
					Amigo.GestureExample gameInput = new Amigo.GestureExample();
					g.examples.Add(gameInput);
					gameInput.points = screenPositions.ToArray();
					bool ok = pp.processExample(g, gameInput);
					if(ok)
					{
						// Only successful filtering replaces currentPoints, so the last good
						// capture remains available to the New example button.
						currentPoints = new List<Vector3>(gameInput.points);

						if(currentMode == Mode.Training)
						{
							DrawPoints(currentPoints);
							// Freezes the captured points until every finger lifts, unless
							// continuous keeps capture running.
							waitForReset = true;
						}
					}
				}
			}
		}

		public void OnGUI()
		{
			GUILayout.BeginArea(new Rect(0,0, 300,Screen.height), GUI.skin.box);
			GUILayout.BeginVertical();

			// common for all modes

			if(GUILayout.Button("MODE : " + currentMode))
			{
				if(currentMode == Mode.Recognition)
				{
					currentMode = Mode.Training;
					// Both directions clear the wait and turn on continuous capture.
					waitForReset = false;
					continuous = true;
					TouchCode.Singleton.StopTracking();
				}
				else
				{
					currentMode = Mode.Recognition;
					waitForReset = false;
					continuous = true;
					// StartTracking only logs and returns if no patterns were loaded at Start.
					TouchCode.Singleton.StartTracking();
				}
			}



			//
			// recognition mode
			//

			if(currentMode == Mode.Recognition)
			{
				if(GUILayout.Button("Continuous? " + continuous))
				{
					continuous = !continuous;
				}
				GUILayout.Label("Waiting for reset? " + waitForReset);
				GUILayout.Label("last recognized : \n" + lastRecognized);
				GUILayout.Label("Current # touches : " + UnityEngine.Input.touches.Length);
				GUILayout.Label("Max touches : " + maxTouches);

				gestureScroll = GUILayout.BeginScrollView(gestureScroll);

				foreach(Amigo.Gesture gest in TouchCode.Singleton.Recognizer.trainedGestures)
				{
					GUILayout.BeginHorizontal();
					GUILayout.Label(string.Empty + gest.mainName + "_" + gest.subName);

					for(int cnt = 0; cnt < gest.examples.Count; cnt++)
					{
						if(GUILayout.Button(string.Empty + cnt))
						{
							// Feeds a stored example back through the controller, copying the
							// gesture's usedPreprocessorChain; a passing score then reaches
							// OnCodeDetected.
							Amigo.Gesture viz = new Amigo.Gesture();
							Amigo.GestureExample gameInput = new Amigo.GestureExample();
							viz.examples.Add(gameInput);
							viz.usedPreprocessorChain = gest.usedPreprocessorChain;

							List<Vector3> input = new List<Vector3>();
							input.AddRange(gest.examples[cnt].points);
							gameInput.points = input.ToArray();
							TouchCode.Singleton.Recognize(viz);
						}
					}
					GUILayout.EndHorizontal();
				}
				GUILayout.EndScrollView();
			}

			//
			// Training mode
			//

			else if(currentMode == Mode.Training)
			{
				if(GUILayout.Button("Continuous? " + continuous))
				{
					continuous = !continuous;
				}
				GUILayout.Label("Waiting for reset? " + waitForReset);
				GUILayout.Label("Current # touches : " + UnityEngine.Input.touches.Length);
				GUILayout.Label("Max touches : " + maxTouches);

				GUILayout.Label("Example name:");
				exampleName = GUILayout.TextField(string.Empty + exampleName);
				if(currentPoints != null && currentPoints.Count > 0 && GUILayout.Button("\nNew example " + exampleName + ", #p " + currentPoints.Count + "\n"))
				{
					// Appends the current capture to the gesture whose mainName matches
					// exampleName, or creates a new Bottom gesture with that name.
					Amigo.Gesture existing = null;
					foreach(Amigo.Gesture gest in rawExamples)
					{
						if(gest.mainName == exampleName)
						{
							existing = gest;
							break;
						}
					}

					if(existing == null)
					{
						existing = new Amigo.Gesture();
						existing.mainName = exampleName;
						// subName is the text of Orientations.Bottom, which the save button
						// filters on.
						existing.subName = string.Empty + Orientations.Bottom;
						Amigo.GestureExample gameInput = new Amigo.GestureExample();
						gameInput.points = currentPoints.ToArray();
						existing.examples.Add(gameInput);
						rawExamples.Add(existing);
					}
					else
					{
						Amigo.GestureExample gameInput = new Amigo.GestureExample();
						gameInput.points = currentPoints.ToArray();
						existing.examples.Add(gameInput);
					}
				}

				gestureScroll = GUILayout.BeginScrollView(gestureScroll);
				foreach(Amigo.Gesture gest in rawExamples)
				{
					GUILayout.BeginHorizontal();
					GUILayout.Label(string.Empty + gest.mainName + "_" + gest.subName + " / " + gest.examples.Count);

					if(GUILayout.Button("Prep ADD"))
					{
						// Copies the name into the text field so the next capture is added to this
						// gesture.
						exampleName = gest.mainName;
					}

					GUILayout.EndHorizontal();
				}

				GUILayout.EndScrollView();

				if(GUILayout.Button("\nSave examples\n"))
				{
					List<Amigo.Gesture> savedList = new List<Amigo.Gesture>();
					foreach(Amigo.Gesture gest in rawExamples)
					{
						// Only gestures tagged with the Bottom orientation are written;
						// LoadPatterns builds the other orientations by rotation.
						if(gest.subName == string.Empty + Orientations.Bottom)
						{
							savedList.Add(gest);
						}
						else
						{
							Debug.LogWarning("TouchCodeTrainingSuite:SaveExamples : gesture not saved since it didn't have the Bottom orientation! " + gest.mainName + "_" + gest.subName);
						}
					}
					string str = Amigo.GestureJSONWriter.WriteGestures(savedList);
					Debug.LogWarning("SAVING : " + str);
					// Saved patterns are read only in Start, so new ones take effect after a
					// restart.
					Config.Singleton.UserData.SetString("data", str, true);
					Config.Singleton.SaveProfiles();
				}


			}

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}

		public void DrawProcessedPoints(Vector3[] processedPoints, Color? forceColor = null, bool clearOthers = true)
		{
			List<Vector3> screenSpacePoints = new List<Vector3>();
			foreach(Vector3 p in processedPoints)
			{
				Vector3 t = p;
				// Adds a fixed offset of 500 and 300 pixels so points near the origin are drawn
				// inside the screen rather than at its corner.
				t.x += 500F;
				t.y += 300F;
				screenSpacePoints.Add(t);
			}
			DrawPoints(screenSpacePoints, forceColor, clearOthers);
		}

		public void DrawPoints(List<Vector3> screenPositions, Color? forceColor = null, bool clearOthers = true)
		{
			if(clearOthers)
			{
				// Removes every visualizer in the scene, including the kept touch markers.
				TouchDebugVisualizer [] visualizations = UnityEngine.Object.FindObjectsOfType<TouchDebugVisualizer>();
				foreach(TouchDebugVisualizer viz in visualizations)
				{
					Destroy(viz.gameObject);
				}
			}

			foreach(Vector3 pos in screenPositions)
			{
				TouchDebugVisualizer vis = DrawPoint(pos);
				if(forceColor != null)
				{
					vis.color = forceColor;
				}
			}
		}

		protected TouchDebugVisualizer DrawPoint(Vector3 screenPos)
		{
			GameObject obj = new GameObject("Viz");
			TouchDebugVisualizer touchViz = obj.AddComponent<TouchDebugVisualizer>();
			// Markers start kept and expire only once keep is turned off.
			touchViz.keep = true;

			// Converts screen pixels to a world point 10 units in front of the main camera; the
			// visualizer converts it back when drawing.
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 10));
			touchViz.transform.position = pos;
			return touchViz;
		}
	}
}
