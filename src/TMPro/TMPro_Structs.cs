/*
 * Plain data structs for laid-out text: where each character sits and how it is styled, the arrays
 * of a text mesh, and counts with a bounding rectangle for a whole text.
 */
using UnityEngine;

namespace TMPro
{
	public struct TMPro_CharacterInfo
	{
		public char character;
		public short lineNumber;
		public short charNumber;
		public short index;
		public short vertexIndex;
		public Vector3 bottomLeft;
		public Vector3 topRight;
		public float topLine;
		public float baseLine;
		public float bottomLine;
		public float aspectRatio;
		public float scale;
		public Color32 color;
		public FontStyles style;
		public bool isVisible;
	}

	public struct TMPro_MeshInfo
	{
		/// <summary>
		/// These are reference-type arrays, so copying the struct shares the same arrays instead of
		/// duplicating them.
		/// </summary>
		public Vector3[] vertices;
		public Vector2[] uv0s;
		public Vector2[] uv2s;
		public Color32[] vertexColors;
		public Vector3[] normals;
		public Vector4[] tangents;
	}

	public struct TMPro_TextMetrics
	{
		public int characterCount;
		public int wordCount;
		public int spaceCount;
		public int lineCount;
		public Rect textRect;
	}
}
