/*
 * Draws a small coloured label with its screen coordinates at its world position on each GUI pass.
 * Without a fixed colour it ages from green to magenta after 1s and to red after 2s. Once keep is
 * false, it destroys itself after 3s.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Input.TouchCodeInHouse
{
	public class TouchDebugVisualizer : MonoBehaviour
	{
		public Color? color;
		public bool keep;
		private float startTime = -1;

		private void Start()
		{
			startTime = Time.time;
		}

		private void Update()
		{

		}

		public void OnGUI()
		{
			Vector3 scrPos = Camera.main.WorldToScreenPoint(transform.position);
			
			Color orgColor= GUI.color;
			float timeFromStart = Time.time - startTime;
			if(color == null)
			{
				GUI.color = Color.green;
				if(timeFromStart > 1.0f)
				{
					GUI.color = Color.magenta;
				}
				if(timeFromStart > 2.0f)
				{
					GUI.color = Color.red;
				}
			}
			else
			{
				GUI.color = (Color)color;
			}
			
			float size = 30;
			float half = 15;
			// GUI y runs down from the top, so the camera's bottom-up y is flipped.
			GUI.TextField(new Rect(scrPos.x - half, Screen.height - scrPos.y - half, size, size), string.Empty + scrPos.x + "\n" + scrPos.y);
			
			GUI.color = orgColor;
			
			if(!keep && timeFromStart > 3f)
			{
				Destroy(gameObject);
			}
		}
	}
}
