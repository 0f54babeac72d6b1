// Stand-in for Vectrosity (the line-drawing library): a line keeps its points and draw range; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }

	public class VectorLine
	{
		public string name;
		public Vector2[] points2;
		public int minDrawIndex;
		public int maxDrawIndex;

		public VectorLine(string name, Vector2[] points, Color[] colors, Material material, float width, LineType lineType, Joins joins)
		{
			this.name = name;
			points2 = points;
		}
		public void Draw() { }
		public void Draw(Transform transform) { }
		public void ZeroPoints() { for (int i = 0; i < points2.Length; i++) { points2[i] = new Vector2(0f, 0f); } }
		public static void Destroy(ref VectorLine line) { line = null; }
	}
}
