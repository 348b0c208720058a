/*
 * Keeps a list of timed notice lines and draws them into a fixed set of Text fields. The newest
 * line is on top. Log adds a message, redraws, and starts a real-time timer that removes that
 * message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI
{
	public class MessageDisplay : MonoBehaviour
	{
		//	Сообщения
		private class MessageData
		{
			private string message;

			public string Message
			{
				get
				{
					return message;
				}
			}

			public MessageData(string _message)
			{
				message = _message;
			}
		}

		[SerializeField]
		private Text[] messagesT = new Text[6];
		
		[SerializeField]
		[Min(0.5f)]
		private float CooldownTime = 1f;

		private List<MessageData> messagesData = new List<MessageData>();

		private static MessageDisplay instance;
		/// <summary>
		/// Refers to the most recently enabled display. It is null until one is enabled.
		/// </summary>
		public static MessageDisplay Instance
		{
			get
			{
				return instance;
			}
		}

		private int currentMessageID;

		private void OnEnable()
		{
			instance = this;
		}

		void Start()
		{
			ClearAll();
		}

		private void DisplayMessages()
		{
			for (int i = 0; i < messagesT.Length; i++)
			{
				if (i >= messagesData.Count)
				{
					messagesT[i].text = "";
				}
				else
				{
					messagesT[i].text = messagesData[i].Message;
				}
			}
		}

		private IEnumerator Cooldown(MessageData messageData)
		{
			// The real-time wait keeps notices expiring even when the game's time scale is zero.
			yield return new WaitForSecondsRealtime(CooldownTime);

			ClearMessage(messageData);
		}

		private void ClearMessage(MessageData messageData)
		{
			//	Удаляем сообщение из списка
			messagesData.Remove(messageData);
			// Removal is by reference, so two identical texts are still separate entries, and each
			// leaves when its own timer ends.
			DisplayMessages();
		}

		private void ClearAll()
		{
			//	Очищаем подстрочник сообщений
			for (int i = 0; i < messagesT.Length; i++)
			{
				messagesT[i].text = "";
			}

			currentMessageID = 0;
		}

		public void Log_NotEnoughResources()
		{
			Log("Not enough resources!");
		}

		public void Log_NotEnoughInventorySpace()
		{
			Log("Your inventory is full!");
		}

		public void Log(string message)
		{
			MessageData messageData = new MessageData(message);
			//Добавляем сообщение в список
			messagesData.Insert(0, messageData);
			DisplayMessages();
			StartCoroutine(Cooldown(messageData));
		}
	}
}
