/*
 * Builds a list of Gesture objects from a JSON string in format version 1.0.0. Each gesture
 * carries a main name, an optional sub name and a list of examples. Each example is a list of
 * point objects whose x, y and z coordinates are stored as strings. The method returns null when
 * the input is empty or the version does not match.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Amigo
{
	/// <summary>
	/// Key names shared by the reader and the writer, so both sides agree on the JSON layout.
	/// </summary>
	public class Fields
	{
		public static string DataFormatVersion = "DataFormatVersion";
		public static string Gestures = "Gestures";
		public static string MainName = "MainName";
		public static string SubName = "SubName";
		public static string Examples = "Examples";
		public static string Example = "Example";
		public static string x = "x";
		public static string y = "y";
		public static string z = "z";
	}

	public class GestureJSONReader
	{
		public static List<Gesture> ReadGestures(string jsonSource)
		{
			if(string.IsNullOrEmpty(jsonSource))
			{
				Debug.LogError("GestureJSONReader : ReadGestures : input was empty!");
				return null;
			}
			List<Gesture> gestures = new List<Gesture>();
			Gesture gesture = null;
			GestureExample example = null;
			
			JSONObject document = new JSONObject(jsonSource);
			// The version string must be exactly "1.0.0"; any other value, including a different
			// spelling of the same version, stops the whole load.
			if(document.GetField(Fields.DataFormatVersion).str != "1.0.0")
			{
				Debug.LogError("AmigoGestureJSONReader:ReadGestures : wrong DataFormatVersion. Only 1.0.0 supported at this time!");
				return null;
			}
			
			foreach(JSONObject g in document.GetField(Fields.Gestures).list)
			{
				gesture = new Gesture();
				
				gesture.mainName = g.GetField(Fields.MainName).str;
				
				// SubName is optional; when it is absent, the gesture keeps whatever subName the
				// Gesture constructor gives it.
				if(g.HasField(Fields.SubName))
				{
					gesture.subName = g.GetField(Fields.SubName).str;
				}

				foreach (JSONObject e in g.GetField(Fields.Examples).list)
				{
					example = new GestureExample();
					
					List<Vector3> points = new List<Vector3>();

					// Each example is read as a list of point objects, so the point count comes
					// from the file and is not forced to NUM_POINTS here.
					foreach (JSONObject p in e.list)
					{
						float tempX = 0;
						float tempY = 0;
						float tempZ = 0;
						// float.TryParse sets its output to 0 on failure, so a malformed
						// coordinate silently becomes 0.
						float.TryParse(p.GetField(Fields.x).str, out tempX);
						float.TryParse(p.GetField(Fields.y).str, out tempY);
						float.TryParse(p.GetField(Fields.z).str, out tempZ);
						
						points.Add(new Vector3(tempX, tempY, tempZ));
					}
					         
					example.points = points.ToArray();
					gesture.examples.Add(example);
				}
				
				gestures.Add(gesture);
			}
			return gestures;
		}
	}
}
