/*
 * Exposes the EffectApplySystem set in the inspector through a read-only property.
 */
using EffectsEngine;
using UnityEngine;

namespace PlayerSystems
{
    public class EffectSystem : PlayerSystem
    {
        [SerializeField]
        private EffectApplySystem effectApplySystem;

        public EffectApplySystem EffectApplySystem
        {
            get { return effectApplySystem; }
        }
    }
}
