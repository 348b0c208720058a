/*
 * Drives the player's equipment side of the inventory window. It binds eight equipment inventories
 * of the PlayerInventory to their slots and shows the physical, chemical and radiation armor
 * values. InitDisplays copies the serialized references into the base class and creates the
 * displays once. _OnOpened subscribes to the three armor indicators and shows their current
 * values. OnClosed must follow it to close the displays and unsubscribe, because each opening
 * subscribes again.
 */
using UnityEngine;
using ThingEngine;
using PlayerSystems.InventorySystem;
using InventoryEngine;
using CuriousAttributes;
using VitalStatsEngine;
using PlayerSystems;
using UnityEngine.UI;
using Database;

namespace GameGUI.Inventory
{
    public class PlayerEquipmentHalf : RightHalfInventory
    {
        [SerializeField][ExpandGroup("Slotes")]
        private Slote[] UseSlotes = new Slote[1];
        [SerializeField][ExpandGroup("Slotes")]
        private Slote HeadWearSlote;
        [SerializeField][ExpandGroup("Slotes")]
        private Slote BodyWearSlote;
        [SerializeField][ExpandGroup("Slotes")]
        private Slote LegsWearSlote;
        [SerializeField][ExpandGroup("Slotes")]
        private Slote BootsWearSlote;
        [SerializeField][ExpandGroup("Slotes")]
        private Slote PocketSlote;
        [SerializeField][ExpandGroup("Slotes")]
        private Slote GadgetSlote;
        [SerializeField][ExpandGroup("Slotes")]
        private Slote AmmunitionSlote;

        [SerializeField][ExpandGroup("Armor indication")]
        private Text PhysicsArmorT;
        [SerializeField][ExpandGroup("Armor indication")]
        private Text ChemicalArmorT;
        [SerializeField][ExpandGroup("Armor indication")]
        private Text RadiationArmorT;
        [SerializeField][ExpandGroup("Armor indication")]
        private Animator PhysicsArmorAnimator;
        [SerializeField][ExpandGroup("Armor indication")]
        private Animator ChemicalArmorAnimator;
        [SerializeField][ExpandGroup("Armor indication")]
        private Animator RadiationArmorAnimator;

        [SerializeField] private PlayerInventory playerinventory;
        [SerializeField] private PlayerSystemsEnvironment systemsenvironment;
        [SerializeField] private ColorPallete colorPallete;

        /// <summary>
        /// Set in _OnOpened; OnClosed and OnArmorStatChanged rely on them, so OnClosed before any
        /// opening would find them null.
        /// </summary>
        private Indicator PhysicsArmorIndicator;
        private Indicator ChemicalArmorIndicator;
        private Indicator RadiationArmorIndicator;

        private InventoryDisplayInfo<HeadWear> headweardisplay;
        private InventoryDisplayInfo<BodyWear> bodyweardisplay;
        private InventoryDisplayInfo<LegsWear> legsweardisplay;
        private InventoryDisplayInfo<BootsWear> bootsweardisplay;
        private InventoryDisplayInfo<Usable> usabledisplay;
        private InventoryDisplayInfo<Pocket> pocketdisplay;
        private InventoryDisplayInfo<Gadget> gadgetdisplay;
        private InventoryDisplayInfo<Bullet> ammunitiondisplay;

        public override void InitDisplays()
        {
            // Fills the base-class references from the inspector fields so inherited code can use
            // them.
            playerInventory = playerinventory;
            systemsEnvironment = systemsenvironment;

            if (headweardisplay == null) //если этого не сделать, неиспользуемые слоты отключаются, при повторном заходе настройки не применяются
            {
                headweardisplay = AddDisplayInfo(playerinventory.headwearinventory, HeadWearSlote);
                bodyweardisplay = AddDisplayInfo(playerinventory.bodywearinventory, BodyWearSlote);
                legsweardisplay = AddDisplayInfo(playerinventory.legswearinventory, LegsWearSlote);
                bootsweardisplay = AddDisplayInfo(playerinventory.bootswearinventory, BootsWearSlote);
                usabledisplay = AddDisplayInfo(playerinventory.useslotesinventory, UseSlotes);
                pocketdisplay = AddDisplayInfo(playerinventory.pocketinventory, PocketSlote);
                gadgetdisplay = AddDisplayInfo(playerinventory.gadgetinventory, GadgetSlote);
                ammunitiondisplay = AddDisplayInfo(playerinventory.bulletinventory, AmmunitionSlote);
            }

            PhysicsArmorT.color = colorPallete.Neutral;
            ChemicalArmorT.color = colorPallete.Chemical;
            RadiationArmorT.color = colorPallete.Radiation; //задание цвета
        }

        //корректировка, при взаимодействии слотов с инвентарем игрока
        public override void OnSloteContentExchanging(InventoryEngine.Slote anotherslote, Slote.ClickType clickType)
        {
            // Each display is pointed at whatever inventory object playerinventory holds now
            // before the base exchange runs, so displays follow inventories that were replaced
            // since InitDisplays.
            headweardisplay.Inventory = playerinventory.headwearinventory;
            bodyweardisplay.Inventory = playerinventory.bodywearinventory;
            legsweardisplay.Inventory = playerinventory.legswearinventory;
            bootsweardisplay.Inventory = playerinventory.bootswearinventory;
            usabledisplay.Inventory = playerinventory.useslotesinventory;
            pocketdisplay.Inventory = playerinventory.pocketinventory;
            gadgetdisplay.Inventory = playerinventory.gadgetinventory;
            ammunitiondisplay.Inventory = playerinventory.bulletinventory;
            base.OnSloteContentExchanging(anotherslote, clickType);
        }

        protected override void _OnOpened()
        {
            VitalStats playerstats = systemsEnvironment.GetSystem<PlayerStats>().EntityStats.stats;
            PhysicsArmorIndicator = playerstats.GetIndicator("armor");
            PhysicsArmorIndicator.OnValueChangedEvent += OnArmorStatChanged;
            // Called once by hand so the current value is shown and animated right away, not only
            // after the next change.
            OnArmorStatChanged(PhysicsArmorIndicator, PhysicsArmorIndicator.Value);

            ChemicalArmorIndicator = playerstats.GetIndicator("chemical_armor");
            ChemicalArmorIndicator.OnValueChangedEvent += OnArmorStatChanged;
            OnArmorStatChanged(ChemicalArmorIndicator, ChemicalArmorIndicator.Value);

            RadiationArmorIndicator = playerstats.GetIndicator("radiation_armor");
            RadiationArmorIndicator.OnValueChangedEvent += OnArmorStatChanged;
            OnArmorStatChanged(RadiationArmorIndicator, RadiationArmorIndicator.Value); //отображение в интерфейсе брони и ожидание ее  изменения
        }

        /// <summary>
        /// The indicator is matched by reference against the three stored indicators; an indicator
        /// that matches none of them is ignored.
        /// </summary>
        private void OnArmorStatChanged(Indicator indicator, float newvalue)
        {
            if(indicator == PhysicsArmorIndicator)
            {
                PhysicsArmorT.text = newvalue.ToString();
                PhysicsArmorAnimator.SetTrigger("changed"); //запуск анимации при изменении физической брони
            }
            else if(indicator == ChemicalArmorIndicator)
            {
                ChemicalArmorT.text = newvalue.ToString();
                ChemicalArmorAnimator.SetTrigger("changed"); //запуск анимации при изменении химической брони
            }
            else if(indicator == RadiationArmorIndicator)
            {
                RadiationArmorT.text = newvalue.ToString();
                RadiationArmorAnimator.SetTrigger("changed"); //запуск анимации при изменении радиационной брони
            }
        }

        public override void OnClosed()
        {
            // Each OnValueChangedEvent subscription made on opening is removed here; without it,
            // reopening would add a second handler per indicator.
            CloseAllDisplays();
            PhysicsArmorIndicator.OnValueChangedEvent -= OnArmorStatChanged;
            ChemicalArmorIndicator.OnValueChangedEvent -= OnArmorStatChanged; 
            RadiationArmorIndicator.OnValueChangedEvent -= OnArmorStatChanged;
        }
    }
}
