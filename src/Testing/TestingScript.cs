/*
 * At start, calls GizmosDebug.DrawVector once with the origin and the point (5, 5).
 */
using EditorExtension.Debugging;
using UnityEngine;

namespace Testing
{
	public class TestingScript : MonoBehaviour
	{
		private void Start()
		{
			GizmosDebug.DrawVector(Vector2.zero, new Vector2(5, 5));
		}
	}
}
