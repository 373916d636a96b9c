/*
 * Converts line endpoints from world or pixel coordinates down to normalized 0..1 screen
 * coordinates, one step per method, and queues the result on the shared LineComponent, which draws
 * it each frame.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util {

/// <summary>
/// Draws a line on screen from start to end
/// </summary>
public static class Line {
	
	/// <summary>
	/// Treats its points as world coordinates.
	/// </summary>
	public static void Draw(Vector2 p1, Vector2 p2, Color color, float time)
	{
		DrawWorld(p1, p2, color, time);
	}
	
	/// <summary>
	/// Draw a line with input coordinates in worldspace
	/// </summary>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="color">Color.</param>
	public static void DrawWorld(Vector2 p1, Vector2 p2, Color color, float time)
	{
		// WorldToScreenPoint returns pixels as a Vector3, and assigning the result to a Vector2
		// drops the depth.
		p1 = Camera.main.WorldToScreenPoint(p1);
		p2 = Camera.main.WorldToScreenPoint(p2);
		DrawScreen(p1, p2, color, time);
	}
	
	/// <summary>
	/// Draw a line with input coordinates in screenspace
	/// </summary>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="color">Color.</param>
	public static void DrawScreen(Vector2 p1, Vector2 p2, Color color, float time)
	{
		// Divides by the current resolution; for example, x=960 on a 1920-pixel-wide screen
		// becomes 0.5.
		p1.x /= Screen.width;
		p2.x /= Screen.width;
		p1.y /= Screen.height;
		p2.y /= Screen.height;
		DrawNormalizedScreen(p1, p2, color, time);
	}
	
	/// <summary>
	/// Draw a line with input coordinates in normalized screenspace from 0.0 to 1.0
	/// </summary>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="color">Color.</param>
	public static void DrawNormalizedScreen(Vector2 p1, Vector2 p2, Color color, float time)
	{
		// A time of zero or less keeps the line drawn until the component is destroyed.
		LineComponent.GetInstance().AddLine(p1, p2, color, time);
	}
}
}
