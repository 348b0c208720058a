/*
 * Mirrors the effect system's current effects onto a fixed row of icons, resyncing once at Start
 * and again whenever the effect pool changes.
 */
using UnityEngine;
using EffectsEngine;

namespace GameGUI.Effects
{
    public class EffectsDisplay : MonoBehaviour
    {
        [SerializeField]
        EffectApplySystem effectApplySystem;
        [SerializeField]
        EffectIcon[] effectIcons;

        // Start is called before the first frame update
        void Start()
        {
            effectApplySystem.Addlistener(OnEffectsPoolChanged);
            OnEffectsPoolChanged();
        }

        void OnEffectsPoolChanged()
        {
            // Icons past the number of effects are cleared. Effects past the number of icons are
            // not shown.
            for (int i = 0; i < effectIcons.Length; i++)
            {
                if (i < effectApplySystem.Effects.Length)
                {
                    effectIcons[i].DisplayedEffect = effectApplySystem.Effects[i];
                }
                else
                {
                    effectIcons[i].DisplayedEffect = null;
                }
            }
        }
    }
}
