/*
 * Base for timed effects kept as template assets. Create copies the template's icon and name into
 * a fresh instance made by GetInstance and stamps it with the template's ID. The apply system
 * saves that ID so it can find the template again on load. Subclasses supply ticking, stacking and
 * their saved fields.
 */
using Database.Assets;
using UnityEngine;

namespace EffectsEngine
{
public abstract class Effect : LoadableSO
	{
		[SerializeField] protected Sprite effectIcon;
		[SerializeField] protected string effectName;
		private EffectApplySystem applySystem;

		public abstract void Start();
		public abstract void StackEffect(Effect effect);
		public abstract float TimeLeft { get; }

		public abstract System.Collections.Generic.Dictionary<string, object> GetSaveableData();
		public abstract void SetupLoadedData(SaveLoadEngine.DataContainer container);

		public Sprite EffectIcon {
			get { return effectIcon;}
		}
		public string EffectName {
			get { return effectName; }
		}
		public int EffectID { 
			get { return effectID; } 
		}
		public EffectApplySystem EffectApplySystem {
			get { return applySystem; }
			// Set once: the first apply system to take the effect keeps it.
			set { if (applySystem == null) applySystem = value; }
		}

		/// <summary>
		/// Stays -1 on templates; only instances made by Create receive the template's ID.
		/// </summary>
		private int effectID = -1;
		public Effect Create() {
			Effect instance = GetInstance ();
			instance.effectIcon = effectIcon;
			instance.effectName = effectName;
			instance.effectID = ID;
			return instance;
		}

		protected abstract Effect GetInstance();
	}
}
