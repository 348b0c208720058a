/*
 * Empty MonoBehaviour subclass that adds no members or behavior of its own.
 */
using UnityEngine;

namespace EditorExtension.CuriousInspector.Serialization
{
	public class SerializedMonoBehaviour : MonoBehaviour
	{
	}
}
