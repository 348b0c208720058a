/*
 * Holds a torch in the player's hand and controls its light, sound and removal. A right click
 * switches the light on or off and pauses or resumes the item's TimeDestroyed drain. RemoveGadget
 * plays a sound and then deletes the torch. DestroyGadget makes the light flicker out before
 * deleting it. GadgetItem must be set first: without a TimeDestroyed property, right clicks do
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lightning;
using InventoryEngine;
using ThingEngine;

namespace Gadgets
{
	public class Flashlight : MonoBehaviour
	{
		[SerializeField]
		private bool canBeSwitchedOff = true;
		[SerializeField]
		private Transform mytransform = null;
		private Transform handPoint;
		private Item gadgetItem;
		
		[SerializeField]
		private LightSourceHandler flashlightLight;

		private bool isSwitchedOn = true;
		private TimeDestroyed timeDestroyed;

		[SerializeField]
		private AudioSource audioSource = null;
		[SerializeField]
		private AudioClip switchedOnSound = null;
		[SerializeField]
		private AudioClip switchedOffSound = null;
		[SerializeField]
		private AudioClip destroySound = null;

		private bool isDestroying = false;

		/// <summary>
		/// A null value is ignored. Otherwise the torch jumps to the new point and becomes its
		/// child, so it follows the hand from then on.
		/// </summary>
		public Transform HandPoint
		{
			set
			{
				if (value != null)
				{
					this.handPoint = value;
					//	Устанавливаем фонарик на новую точку
					mytransform.position = handPoint.position;
					//	Устанавливаем связь с новой точкой
					mytransform.SetParent(handPoint);
				}
			}

			get
			{
				return handPoint;
			}
		}

		//	Свойство должно назначаться только в конструкторе
		public Item GadgetItem
		{
			get
			{
				return gadgetItem;
			}

			set
			{
				// The first non-null item is kept and later sets are ignored. The item's
				// TimeDestroyed property may be null, which turns off toggling in Update.
				if (gadgetItem == null)
				{
					gadgetItem = value;
					timeDestroyed = gadgetItem.GetPropertyorNull<TimeDestroyed>();
				}
			}
		}

		void Start()
		{
			audioSource.clip = switchedOnSound;
			audioSource.Play();
		}

		void Update()
		{
			
			if (Input.GetMouseButtonDown(1) && canBeSwitchedOff)
			{
				if (timeDestroyed != null)
				{
					isSwitchedOn = !isSwitchedOn;

					if (isSwitchedOn)
					{
						timeDestroyed.ContinueDestroying();
						audioSource.clip = switchedOnSound;
						audioSource.Play();
						flashlightLight.TurnOn();
					}
					else
					{
						timeDestroyed.StopDestroying();
						audioSource.clip = switchedOffSound;
						audioSource.Play();
						flashlightLight.TurnOff();
					}
				}
				
			}

			// Runs every frame once DestroyGadget has been called. Destroying goes on working
			// through Source.intensity while the light's handler is disabled.
			if (isDestroying)
			{
				flashlightLight.enabled = false;
			}
			
		}

		//	Удаляем фонарик (просто пропадает со звуком)
		public void RemoveGadget()
		{
			StartCoroutine(Removing());
		}

		private IEnumerator Removing()
		{
			flashlightLight.enabled = false;
			audioSource.clip = destroySound;
			audioSource.Play();

			// Deletion waits for the whole clip to finish playing.
			yield return new WaitForSeconds(destroySound.length);

			Destroy(gameObject);
		}

		//	Уничтожаем фонарик (уменьшается прочность до нуля)
		public void DestroyGadget()
		{
			isDestroying = true;
			StartCoroutine(Destroying());
		}

		private IEnumerator Destroying()
		{
			// Each step is 3% of Instensity, so each 20-step run of 1 second moves the intensity
			// by 60%. For example, with Instensity 1 the light goes 1 → 0.4 → 1 → 0.4 → 1 → 0.4,
			// then drops to 0 after about 5 seconds.
			float deltaValue = flashlightLight.Instensity * 0.03f;

			for (int i = 0; i < 20; i++)
			{
				flashlightLight.Source.intensity -= deltaValue;
				yield return new WaitForSeconds(0.05f);
			}
			for (int i = 0; i < 20; i++)
			{
				flashlightLight.Source.intensity += deltaValue;
				yield return new WaitForSeconds(0.05f);
			}
			for (int i = 0; i < 20; i++)
			{
				flashlightLight.Source.intensity -= deltaValue;
				yield return new WaitForSeconds(0.05f);
			}
			for (int i = 0; i < 20; i++)
			{
				flashlightLight.Source.intensity += deltaValue;
				yield return new WaitForSeconds(0.05f);
			}
			for (int i = 0; i < 20; i++)
			{
				flashlightLight.Source.intensity -= deltaValue;
				yield return new WaitForSeconds(0.05f);
			}
			flashlightLight.Source.intensity = 0f;
			audioSource.clip = destroySound;
			audioSource.Play();

			yield return new WaitForSeconds(destroySound.length);

			Destroy(gameObject);
		}
	}
}
