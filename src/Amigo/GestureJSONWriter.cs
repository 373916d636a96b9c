/*
 * Turns a list of gestures into a JSON string with format version "1.0.0". Each example's points
 * are written with their coordinates as strings, for the reader's TryParse calls to read back. The
 * method returns null for a null or empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Amigo
{
	public class GestureJSONWriter {
		
		public static string WriteGestures (List<Gesture> gestures)
		{
			if(gestures == null || gestures.Count == 0)
			{
				Debug.LogError("AmigoGestureJSONWriter : WriteGestures : input was empty!");
				return null;
			}
			
			JSONObject gesturesObject = new JSONObject();
			
			foreach(Gesture gesture in gestures)
			{
				JSONObject gestureObject = new JSONObject();
				gestureObject.AddField(Fields.MainName, gesture.mainName);
				gestureObject.AddField(Fields.SubName, gesture.subName);
				JSONObject examplesObject = new JSONObject();
				foreach (GestureExample example in gesture.examples)
				{
					// Holds one example's points in their stored order, whatever their count.
					JSONObject pointsObject = new JSONObject();
						foreach(Vector3 p in example.points)
						{
							JSONObject point = new JSONObject();
							// The coordinate is written as text by string concatenation, not as a
							// JSON number.
							point.AddField(Fields.x, ""+p.x);
							point.AddField(Fields.y, ""+p.y);
							point.AddField(Fields.z, ""+p.z);
							pointsObject.Add(point);
						}
					
					// Every example of a gesture is added under the same Example key of one
					// object.
					examplesObject.AddField(Fields.Example, pointsObject);
				}
				gestureObject.AddField(Fields.Examples, examplesObject);
				
				gesturesObject.Add(gestureObject);
			}
			
			JSONObject document = new JSONObject();
			
			document.AddField(Fields.DataFormatVersion, "1.0.0");
			document.AddField(Fields.Gestures, gesturesObject);
			
			return document.ToString(true);
	    }
	}
}
