/*
 * Draws debug markers with Debug.DrawLine, each line lasting 120 seconds. It can draw a star
 * around a point, or an arrow from start to end with a hatched head 0.5 units long.
 */
using UnityEngine;

namespace EditorExtension.Debugging
{
	public class GizmosDebug
	{
		public static void DrawStar(Vector2 point, float size) {
			DrawStar (point, size, Color.white);
		}

		public static void DrawStar(Vector2 point, float size, Color color) {
			// Size 3 gives horizontal and vertical arms 3 long, and diagonals from one unit
			// below-left to one unit above-right, about 2.83 long.
			Debug.DrawLine (new Vector2 (point.x - size / 2, point.y), 
				new Vector2 (point.x + size / 2, point.y), color, 120);
			Debug.DrawLine (new Vector2 (point.x, point.y - size / 2), 
				new Vector2 (point.x, point.y + size / 2), color, 120);
			Debug.DrawLine (new Vector2 (point.x - size / 3, point.y - size / 3),
				new Vector2 (point.x + size / 3, point.y + size / 3), color, 120);
			Debug.DrawLine (new Vector2 (point.x + size / 3, point.y - size / 3),
				new Vector2 (point.x - size / 3, point.y + size / 3), color, 120);
		}

		public static void DrawVector(Vector2 start, Vector2 end) {
			DrawVector (start, end, Color.white);
		}

		public static void DrawVector(Vector2 start, Vector2 end, Color color) {
			Debug.DrawLine (start, end, color, 120);

			// This is the direction from end back to start. Subtracting 2π below leaves cos and
			// sin unchanged, and ±π/8 turns the head's sides 22.5 degrees either way.
			float angle = Mathf.Atan2 ((start - end).y, (start - end).x);

			float buffer = angle - Mathf.PI * 2 + Mathf.PI * 0.125f;
			Vector2 corner1 = end + new Vector2(Mathf.Cos(buffer), Mathf.Sin(buffer)) * 0.5f;
			Debug.DrawLine (end, corner1, color, 120);

			buffer = angle - Mathf.PI * 2 - Mathf.PI * 0.125f;
			Vector2 corner2 = end + new Vector2(Mathf.Cos(buffer), Mathf.Sin(buffer)) * 0.5f;
			Debug.DrawLine (end, corner2, color, 120);

			Debug.DrawLine (corner1, corner2, color, 120);

			// From start (0,0) to end (1,0), the corners are about (0.54, -0.19) and (0.54, 0.19),
			// and this vector from their midpoint to the tip is (0.46, 0).
			Vector2 center = end - (corner1 + (corner2 - corner1) / 2);

			// Strokes start 10 to 50 percent along the base with lengths 0.2 to 1.0 of that
			// vector, so they reach the tip at the middle. They then continue from 60 to 100
			// percent with lengths 0.8 down to 0.
			for (int i = 0; i < 5; i++) {
				Vector2 move = (corner2 - corner1) * (i + 1) * 0.1f;
				Debug.DrawLine (corner1 + move, corner1 + move + center * ((i + 1) / 5f), color, 120);
			}

			for (int i = 0; i < 5; i++) {
				Vector2 move = (corner2 - corner1) * (i + 6) * 0.1f;
				Debug.DrawLine (corner1 + move, corner1 + move + center * ((4 - i) / 5f), color, 120);
			}
		}
	}
}
