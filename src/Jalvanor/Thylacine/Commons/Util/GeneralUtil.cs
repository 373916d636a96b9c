/*
 * Picks objects under a screen point by raycasting from the main camera and ordering the hits by
 * their colliders' z, and converts colours to and from "#RRGGBBAA" hex strings.
 */
using UnityEngine;
using System.Globalization;

namespace Jalvanor.Thylacine.Commons.Util {
public static class GeneralUtil {
	
	public static GameObject GetFirstPickObject(Vector3 screenpos){
		Ray ray = Camera.main.ScreenPointToRay(screenpos);
		RaycastHit[] m_lastRaycastHits = Physics.RaycastAll(ray);
		// sort list
		for (int i = 0; i < m_lastRaycastHits.Length; i++)
		{
		    for (int j = 0; j < m_lastRaycastHits.Length - 1; j++)
		    {
		        // Bubble sort by the collider transform's world z ascending, not by hit distance.
		        // For example, z values 3, -1 and 0 are ordered -1, 0, 3.
		        if (m_lastRaycastHits[j].collider.transform.position.z > m_lastRaycastHits[j + 1].collider.transform.position.z)
		        {
		            RaycastHit temp = m_lastRaycastHits[j + 1];
		            m_lastRaycastHits[j + 1] = m_lastRaycastHits[j];
		            m_lastRaycastHits[j] = temp;
		        }
		    }
		}
		
		// return
		if (m_lastRaycastHits.Length > 0) {
			string resultDebugString = "GeneralUtil.GetFirstPickObject with position "+ screenpos.ToString("F4") +" hits "+m_lastRaycastHits[0].collider.gameObject.name+" first.\n";
			resultDebugString += "Full list of hits:\n";
			foreach (RaycastHit rch in m_lastRaycastHits) {
				resultDebugString+=rch.collider.gameObject.name+" at position "+rch.collider.transform.position.ToString("F4")+"\n";
			}
			// The hit whose collider has the lowest z wins.
			return m_lastRaycastHits[0].collider.gameObject;
		} else {
			Debug.Log("Nothing was hit with raycast from position "+screenpos.ToString("F4")+".");
		}
		
		return null;
	}
	
	public static GameObject[] GetAllPickObjects(Vector3 screenpos){
		Ray ray = Camera.main.ScreenPointToRay(screenpos);
		RaycastHit[] m_lastRaycastHits = Physics.RaycastAll(ray);
		// sort list
		for (int i = 0; i < m_lastRaycastHits.Length; i++)
		{
		    for (int j = 0; j < m_lastRaycastHits.Length - 1; j++)
		    {
		        if (m_lastRaycastHits[j].collider.transform.position.z > m_lastRaycastHits[j + 1].collider.transform.position.z)
		        {
		            RaycastHit temp = m_lastRaycastHits[j + 1];
		            m_lastRaycastHits[j + 1] = m_lastRaycastHits[j];
		            m_lastRaycastHits[j] = temp;
		        }
		    }
		}
		
		// No hits give an empty array, not null.
		GameObject[] returnArray = new GameObject[m_lastRaycastHits.Length];
		for (int i = 0 ; i < m_lastRaycastHits.Length ; i++) {
			returnArray[i] = m_lastRaycastHits[i].collider.gameObject;
		}
		return returnArray;
	}

	/// <summary>
	/// Writes uppercase RRGGBBAA without a leading '#'; for example, (255,128,0,255) gives
	/// "FF8000FF".
	/// </summary>
	public static string ToHex(this Color32 color) {
		return
			color.r.ToString("X2")+
			color.g.ToString("X2")+
			color.b.ToString("X2")+
			color.a.ToString("X2");
	}

	public static string ToHex(this Color color) {
		// The implicit conversion scales the 0..1 channels to bytes.
		Color32 c32 = color;
		return c32.ToHex();
	}
	
	public static Color32 HexToColor32(this string hex) {
		if (hex.StartsWith("#")) {
			// Channels that the string is too short to reach stay at 255. For example, "#FF80"
			// gives r=255, g=128, b=255, a=255.
			byte r = 0xff, g = 0xff, b = 0xff, a = 0xff;
			if (hex.Length>=3)
				byte.TryParse(hex.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, null, out r);
			if (hex.Length>=5)
				byte.TryParse(hex.Substring(3, 2), System.Globalization.NumberStyles.HexNumber, null, out g);
			if (hex.Length>=7)
				byte.TryParse(hex.Substring(5, 2), System.Globalization.NumberStyles.HexNumber, null, out b);
			if (hex.Length>=9)
				byte.TryParse(hex.Substring(7, 2), System.Globalization.NumberStyles.HexNumber, null, out a);
			return new Color32(r, g, b , a);
		} else {
			// ToHex output needs a '#' prefix before it can be parsed back here.
			Debug.LogError("ERROR - Converting '"+hex+"' to color, should start with '#'.");
			return Color.white;
		}
	}
	
	public static Color HexToColor(this string hex) {
		return HexToColor32(hex);
	}
	
}

}
