/*
 * Keeps the active effects of one GameObject. A new effect is merged into an existing one of the
 * same type; otherwise it is started and listeners are notified. Effects reach their target
 * through this component's GameObject and remove themselves with DeleteEffect when their steps run
 * out. Each effect is saved as its template ID plus its own data and rebuilt on load through the
 * template manager; Start, not loading, starts the loaded effects.
 */
using UnityEngine;
using System.Collections.Generic;
using SaveLoadEngine;
using Database.Assets;

namespace EffectsEngine
{
	[AddComponentMenu("World/Effect apply system")]
	public class EffectApplySystem : MonoBehaviour, ISaveable
	{
		[SerializeField] private SOManager effectsTypesManager;

		public delegate void OnEffectsPoolChangedDelegate();
		public delegate void OnNewEffectAppliedDelegate(Effect newEffect);

		private event OnEffectsPoolChangedDelegate OnEffectsPoolChanged;
		public event OnNewEffectAppliedDelegate OnNewEffectApplied;

		public void Addlistener(OnEffectsPoolChangedDelegate listener) {
			OnEffectsPoolChanged += listener;
		}

		public void RemoveListener(OnEffectsPoolChangedDelegate listener) {
			OnEffectsPoolChanged -= listener;
		}

		private List<Effect> effects = new List<Effect>();
		/// <summary>
		/// Returns a copy, so callers cannot change the list through it.
		/// </summary>
		public Effect[] Effects {
			get { return effects.ToArray(); }
		}

		void Start() {
			for (int i = 0; i < effects.Count; i++) {
				effects [i].Start ();
			}
		}

		public void AddEffect(Effect effect) {
			effect.EffectApplySystem = this;

			for (int i = 0; i < effects.Count; i++) {
				// Matches the exact runtime type, so a subclass is not stacked into its base. A
				// stacked effect fires no events, and the incoming object is not kept in the list.
				if (effects [i].GetType() == effect.GetType()) {
					effects [i].StackEffect(effect);
					return;
				}
			}

			effects.Add (effect);
			effect.Start ();

			if (OnNewEffectApplied != null)
				OnNewEffectApplied (effect);
			
			if (OnEffectsPoolChanged != null)
				OnEffectsPoolChanged ();
		}

		public T GetEffect<T>() where T : Effect {
			for (int i = 0; i < effects.Count; i++) {
				// Uses is, so subclasses match too; the first match wins, and null means none was
				// found.
				if (effects [i] is T)
					return (T)effects [i];
			}
			return null;
		}

		public void DeleteEffect(Effect effect) {
			effects.Remove (effect);
			
			if (OnEffectsPoolChanged != null)
				OnEffectsPoolChanged ();
		}

		public void DeleteEffectsOfType<T>() where T : Effect {
			bool changed = false;

			for (int i = 0; i < effects.Count; i++) {
				if (effects [i] is T) {
					effects.RemoveAt (i);
					// Steps back after each removal so the shifted element is still checked:
					// removing P from [A, P, P] leaves [A].
					i--;
					changed = true;
				}
			}

			if (changed && OnEffectsPoolChanged != null)
				OnEffectsPoolChanged ();
		}

		public void DeleteAllEffects() {
			effects.Clear ();

			if (OnEffectsPoolChanged != null)
				OnEffectsPoolChanged ();
		}

		public string GetUniqueID()
		{
			return "effectsystem";
		}

		public Dictionary<string, object> GetData()
		{
			Dictionary<string, object> data = new Dictionary<string, object> ();
			object[] containers = new object[effects.Count];
			for (int i = 0; i < effects.Count; i++) {
				Dictionary<string, object> container = new Dictionary<string, object>();
				// The id is the template's ID set by Create, the key used to find the template
				// again on load.
				container.Add("id", effects[i].EffectID);
				container.Add("data", effects [i].GetSaveableData ());
				containers [i] = container;
			}
			data.Add ("alldata", containers);
			return data;
		}

		public void SetupLoadedData(DataContainer dataContainer)
		{
			object[] datas = (object[])dataContainer.GetData ("alldata", new object[0]);
			foreach(Dictionary<string, object> loadedData in datas) {
				// Entries whose id finds no template are skipped.
				Effect effect = (Effect)effectsTypesManager.GetScriptableObject ((int)loadedData ["id"]);
				if (effect != null) {
					Effect instance = effect.Create ();
					instance.SetupLoadedData (new DataContainer ((Dictionary<string, object>)loadedData ["data"]));
					instance.EffectApplySystem = this;
					effects.Add (instance);
				}
			}
		}

		public void SetupDefaultData()
		{}
	}
}
