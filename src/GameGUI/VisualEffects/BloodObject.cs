/*
 * Fades out and deletes a blood splash image. It waits WaitingTime, then lowers the alpha in 200
 * real-time steps over disappearingTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.VisualEffects
{
	public class BloodObject : MonoBehaviour
	{
		[SerializeField]
		[Min(0)]
		private float disappearingTime = 2f;
		[SerializeField]
		private Image image;

		//	Время ожидания до постепенного исчезновения объекта крови
		private float waitingTime;

		//	Свойства
		public float WaitingTime
		{
			set
			{
				// Zero or a negative value becomes 1 second.
				if (value > 0)
				{
					waitingTime = value;
				}
				else
				{
					waitingTime = 1; // способ от дебилов
				}
			}

			get
			{
				return waitingTime;
			}
		}

		private bool isDisappearing;

		void Update()
		{
			// The fade starts on the first frame, so a WaitingTime set right after spawning is
			// used.
			if (!isDisappearing)
			{
				isDisappearing = true;
				StartCoroutine(Disappearing());
			}
		}

		private IEnumerator Disappearing()
		{
			yield return new WaitForSecondsRealtime(waitingTime);

			float startAlpha = image.color.a;

			for (int i = 0; i < 200; i++)
			{
				Color myColor = image.color;
				// Each step removes 1/200 of the starting alpha. With 2 seconds, the steps are
				// 0.01 seconds apart and the alpha reaches about zero.
				myColor.a -= startAlpha / 200;
				image.color = myColor;
				yield return new WaitForSecondsRealtime(disappearingTime / 200);
			}

			Destroy(gameObject);
		}
	}
}
