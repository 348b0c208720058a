/*
 * Base for wearable items that raise the player's armor stats while worn. The three indicators are
 * looked up once from PlayerStats when the systems environment is set. BePutInSlote then adds this
 * item's armor, chemical and radiation values, and BeRemovedFromSlote subtracts the same amounts,
 * so the two calls must come in pairs. GetCopy asks the subclass for a fresh instance and copies
 * the shared fields onto it.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems;

namespace ThingEngine
{
    public abstract class Equipment : SloteMovementDependProperty
    {
        [SerializeField] protected Sprite inGameImage;
        [SerializeField, Min(0)] protected int armor;
        [SerializeField, Min(0)] protected int chemicalArmor;
        [SerializeField, Min(0)] protected int radiationArmor;
        protected Indicator ArmorIndicator;
        protected Indicator ChemicalArmorIndicator;
        protected Indicator RadiationArmorIndicator;
        public Sprite InGameImage => inGameImage;
        protected override void OnInitSystemsEnvironment()
        {
            // Only the first call looks the indicators up; later calls keep the cached ones.
            if (ArmorIndicator == null)
            {
                ArmorIndicator = systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats.GetIndicator("armor");
                ChemicalArmorIndicator = systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats.GetIndicator("chemical_armor");
                RadiationArmorIndicator = systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats.GetIndicator("radiation_armor");
            }
        }
        public override void BePutInSlote()
        {
            // Example: armor 5 on an indicator at 10 gives 15 while worn, and removal brings it
            // back to 10.
            ArmorIndicator.Value += armor;
            ChemicalArmorIndicator.Value += chemicalArmor;
            RadiationArmorIndicator.Value += radiationArmor;
        }
        public override void BeRemovedFromSlote()
        {
            ArmorIndicator.Value -= armor;
            ChemicalArmorIndicator.Value -= chemicalArmor;
            RadiationArmorIndicator.Value -= radiationArmor;
        }
        public override ThingProperty GetCopy()
        {
            // The subclass creates its own type and copies its own fields; the shared fields are
            // filled in here.
            Equipment copy= GetEquipmentCopy();
            copy.armor = armor;
            copy.chemicalArmor = chemicalArmor;
            copy.radiationArmor = radiationArmor;
            copy.inGameImage = inGameImage;
            return copy;
        }

        protected abstract Equipment GetEquipmentCopy();
    }
}
