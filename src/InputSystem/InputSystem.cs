/*
 * UserButton pairs a name with key-down, hold and up events. Its three methods raise these events
 * for whatever subscribed, and do nothing when no one did.
 */
using UnityEngine;

namespace InputSystem
{
	public class InputSystem : MonoBehaviour
	{
		
	}

	public class UserButton
	{
		//	Свойства
		public string Name { get; private set; }

		public UserButton(string newName)
		{
			Name = newName;
		}

		//	События
		public event OnKeyDownDelegate OnKeyDownEvent;
		public event OnKeyHoldDelegate OnKeyHoldEvent;
		public event OnKeyUpDelegate OnKeyUpEvent;

		public delegate void OnKeyDownDelegate();
		public delegate void OnKeyHoldDelegate();
		public delegate void OnKeyUpDelegate();

		public void OnKeyDown()
		{
			OnKeyDownEvent?.Invoke();
		}

		public void OnKeyHold()
		{
			OnKeyHoldEvent?.Invoke();
		}

		public void OnKeyUp()
		{
			OnKeyUpEvent?.Invoke();
		}
	}
}
