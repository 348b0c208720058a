/*
 * Exposes a Text component's string as a read/write property for one error entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ErrorHandling
{
	public class ErrorObject : MonoBehaviour
	{
		[SerializeField] private Text errorT;

		public string text {
			get { return errorT.text; }
			set { errorT.text = value; }
		}
	}
}
