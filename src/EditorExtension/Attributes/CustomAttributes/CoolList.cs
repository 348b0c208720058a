/*
 * Empty PropertyAttribute with no data; it only marks a serialized field.
 */
using UnityEngine;

namespace EditorExtension.Attributes.CustomAttributes
{
	public class CoolList : PropertyAttribute
	{}
}
