/*
 * Watches the player's health indicator and, when it reaches exactly 0, runs Death. Death idles
 * the animation, resets the inventory, removes effects, shows the "You died" page, saves
 * everything and freezes input while showing the cursor. Respawn undoes this for the next life and
 * returns the player to the "Game" page.
 */
using CuriousAttributes;
using MenuEngine;
using PlayerSystems.InventorySystem;
using SaveLoadEngine;
using VitalStatsEngine;
using World;
using EffectsEngine;

namespace PlayerSystems
{
    using UnityEngine;


    public class DeathHandler : MonoBehaviour
    {
        [SerializeField]
        [ExpandGroup("Player")]
        private EntityStats playerStats;
        [SerializeField]
        [ExpandGroup("Player")]
        private PlayerInventory playerInventory;
        [SerializeField]
        [ExpandGroup("Player")]
        private OutlookSystem outlookSystem;
        [SerializeField]
        [ExpandGroup("Player")]
        private PCInput pcInput;
        [SerializeField]
        [ExpandGroup("Player")]
        private EffectApplySystem effectApplySystem;
        [SerializeField]
        [ExpandGroup("Player")]
        private PlayerAnimator playerAnimator;
        [SerializeField]
        private SaveLoadEngine.SaveSystem saveSystem;
        [SerializeField]
        private MenuController menuController;
        [SerializeField] 
        private SectorController sectorController;

        private void Start()
        {
           // The health indicator must already exist on playerStats when Start runs.
           playerStats.stats.GetIndicator("health").OnValueChangedEvent += OnHealthChanged;
        }

        private void OnHealthChanged(Indicator indicator, float newvalue)
        {
            // Only an exact value of 0 triggers death; a negative value does not.
            if (newvalue == 0)
            {
                Death();
            }
        }

        private void Death()
        {
            playerAnimator.Animation = PlayerAnimator.Animation_State.Idle;
            playerInventory.ClearAllandReturnToDefaultState();
            effectApplySystem.DeleteAllEffects();
            menuController.SetPage("You died");
            // Saving comes after the inventory and effects are cleared, so the saved data holds
            // the cleared state.
            saveSystem.SaveAll();
            
            pcInput.FreezeCursor = false;
            pcInput.FreezeInput = true;
            pcInput.HideCursor = false;
        }
        public void Respawn()
        {
            playerStats.ReturnToDefaultValues();
            // Set after ReturnToDefaultValues so the restored default does not overwrite the
            // respawn health of 70.
            playerStats.stats.GetIndicator("health").Value = 70;
            outlookSystem.MakeNaked();
            menuController.SetPage("Game");
            pcInput.ReturntoDefaultInputState();
            // Delegates repositioning the player to sectorController with the arguments 1 and 1.
            sectorController.RespawnPlayer(1,1);
        }
    }
}
