/*
 * A single MonoBehaviour keeps the queued lines and draws them at the end of every frame with GL
 * in a 0..1 orthographic projection, counting down each line's lifetime. GetInstance creates a
 * "LineDrawer" object when none exists, and Awake destroys any extra copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Jalvanor.Thylacine.Commons.Util {

public class LineComponent : MonoBehaviour 
{
	private Material mat;
	private static LineComponent instance = null;
	
	public class Line
	{
		public Vector2 p1;
		public Vector2 p2;
		public Color col;
		public float t = 0;
		public Line(Vector2 p1, Vector2 p2, Color c, float t)
		{
			this.p1 = p1; this.p2 = p2; this.col = c;
			this.t = t;
		}
	}
	
	List<Line> lines = new List<Line>();
	
	public static LineComponent GetInstance()
	{
		if (instance == null)
		{
			// Create a game object with this component attached.
			GameObject gameObject = new GameObject("LineDrawer");
			// AddComponent runs Awake at once, which registers the instance before this assignment
			// repeats it.
			instance = gameObject.AddComponent<LineComponent>();
		}
		return instance;
	}
	
	public void AddLine(Vector2 p1, Vector2 p2, Color c, float t)
	{
		lines.Add(new Line(p1, p2, c, t));
	}
	
	void Awake() {
		// Through GetInstance, instance is still null here, so the new component is kept.
		if (instance != null) {
			Debug.LogWarning("Removing GameObject with LineComponent because one already exists in the scene");
			Destroy(gameObject);
		} else {
			instance = this;
		}
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}
	
	void Start()
	{
		StartCoroutine(Drawing());
	}

	IEnumerator Drawing()
	{
		while (true) {
			yield return new WaitForEndOfFrame();

			if (!mat)
				mat = new Material (Shader.Find ("CMDi/VertexColor"));
			
			GL.PushMatrix ();
			mat.SetPass (0);
			// LoadOrtho maps 0..1 onto the screen, which is why callers pass normalized
			// coordinates.
			GL.LoadOrtho ();
			GL.Begin (GL.LINES);
			for (int i = 0; i < lines.Count; i++) {
				GL.Color (lines [i].col);
				GL.Vertex3 (lines [i].p1.x, lines [i].p1.y, 0f);
				GL.Vertex3 (lines [i].p2.x, lines [i].p2.y, 0f);
				
				// Only a positive lifetime counts down, and a line is drawn at least once before
				// removal. For example, t=0.02 with 0.016-second frames gives two frames. The i--
				// keeps the loop on the element that shifted into the freed slot.
				if (lines [i].t > 0) {
					lines [i].t -= Time.deltaTime;
					if (lines [i].t <= 0)
						lines.RemoveAt (i--);
				}
			}
			GL.End ();
			GL.PopMatrix ();
		}
	}
}
}
