/*
 * Floats a damage number. On its first frame it is launched upward at a random angle and fades out
 * over displayTime, then deletes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameGUI.VisualEffects
{
	public class DamageDisplay : MonoBehaviour
	{
		[SerializeField]
		private Rigidbody2D myrigidbody;
		[SerializeField]
		private Text damageT;

		//	Тип отображаемого числа
		public enum DisplayType
		{
			//	Значок -
			Minus,
			//	Ничего
			Neutral,
			//	Значок +
			Plus
		}

		//	Сила воздействия
		[SerializeField]
		private float force;
		//	Время показа/исчезновения данного текста
		[SerializeField]
		[Min(0)]
		private float displayTime;

		private bool wasStarted;

		void Update()
		{
			// Launching on the first frame lets SetContent, called right after spawning, take
			// effect before the fade reads the color.
			if (!wasStarted)
			{
				wasStarted = true;
				
				// The angle is 90° ± 45°, so the impulse always points upward within a 90° cone.
				float randomForceAngle = Mathf.PI/2 + Random.Range(-Mathf.PI/4, Mathf.PI/4);
				Vector2 vec = new Vector2(Mathf.Cos(randomForceAngle), Mathf.Sin(randomForceAngle));

				myrigidbody.AddForce(vec * force, ForceMode2D.Impulse);

				StartCoroutine(Display());
			}
		}

		//	Установка данных для текста
		public void SetContent(float damage, Color textColor, DisplayType displayType)
		{
			string myDisplayType = ""; // Neutral
			if (displayType == DisplayType.Minus) myDisplayType = "-";
			if (displayType == DisplayType.Plus) myDisplayType = "+";

			// The number is rounded to one decimal. For example, 12.35 with Minus shows "-12.4"
			// (or "-12.3" depending on float rounding).
			damageT.text = myDisplayType + string.Format("{0:0.0}", damage);
			damageT.color = textColor;
		}

		//	Плавное исчезновение урона
		private IEnumerator Display()
		{
			for (int i = 0; i < 100; i++)
			{
				Color myColor = damageT.color;
				// One hundred steps of 0.01 take a fully opaque color to zero over displayTime. A
				// lower starting alpha goes below zero.
				myColor.a -= 0.01f;
				damageT.color = myColor;
				yield return new WaitForSecondsRealtime(displayTime / 100);
			}

			Destroy(gameObject);
		}
	}
}
