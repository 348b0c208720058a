/*
 * Holds the player's items in nine fixed-size inventories: a ten-slot main one, plus single-slot
 * ones for head, body, legs and boots wear, a use slot, a pocket, a gadget and bullets. It
 * implements ISaveable, and SetupLoadedData or SetupDefaultData must run before Start, because
 * both build the inventories that Start and every other member dereference. Items carrying
 * SloteMovementDependProperty receive the shared systemsEnvironment through InitSystemEnvironment
 * when they sit in a slot at Start or after a reset. They are told BeRemovedFromSlote before a
 * reset empties the slots.
 */
using UnityEngine;
using System.Collections.Generic;

using SaveLoadEngine;
using ThingEngine;
using InventoryEngine;

namespace PlayerSystems.InventorySystem
{
    public class PlayerInventory : PlayerSystem ,ISaveable
    {
        /// <summary>
        /// Slot count of the main inventory, read only by CreateInventories. It is a mutable
        /// static, so a change made before the inventories are built alters the size for every
        /// PlayerInventory built afterwards.
        /// </summary>
        public static int MAX_SLOTES_AMOUNT_WITHOUT_POCKETS = 10;

        /// <summary>
        /// Handed to every SloteMovementDependProperty found in a slot, through
        /// InitSystemEnvironment.
        /// </summary>
        [SerializeField]
        PlayerSystemsEnvironment systemsEnvironment;
        /// <summary>
        /// All nine inventories are null until CreateInventories runs and are assigned only there.
        /// Unlike the eight below, this main inventory is skipped by the
        /// SloteMovementDependProperty passes in Start and ClearAllandReturnToDefaultState.
        /// </summary>
        public Inventory<ThingProperty> inventory { get; private set; }
        public Inventory<HeadWear> headwearinventory { get; private set; }
        public Inventory<BodyWear> bodywearinventory { get; private set; }
        public Inventory<LegsWear> legswearinventory { get; private set; }
        public Inventory<BootsWear> bootswearinventory { get; private set; }
        public Inventory<Usable> useslotesinventory { get; private set; }
        public Inventory<Pocket> pocketinventory { get; private set; }
        public Inventory<Gadget> gadgetinventory { get; private set; }
        public Inventory<Bullet> bulletinventory { get; private set; }

        /// <summary>
        /// Each Thing is wrapped by a new Item.Create call every time defaults are filled, one item
        /// per wear slot.
        /// </summary>
        [SerializeField]
        Thing DefaultHeadWear;
        [SerializeField]
        Thing DefaultBodyWear;
        [SerializeField]
        Thing DefaultLegsWear;
        [SerializeField]
        Thing DefaultBootsWear;

        /// <summary>
        /// Gives systemsEnvironment to the dependent properties of whatever the eight non-main
        /// inventories hold after loading or default setup. The block repeats per inventory because
        /// each has its own item type. Empty slots are skipped, so for a new game only the four
        /// default wear items are reached.
        /// </summary>
        void Start()
        {
            for (int i = 0; i < headwearinventory.Size; i++)
            {
                if (!headwearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in headwearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < bodywearinventory.Size; i++)
            {
                if (!bodywearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bodywearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < legswearinventory.Size; i++)
            {
                if (!legswearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in legswearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < bootswearinventory.Size; i++)
            {
                if (!bootswearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bootswearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < useslotesinventory.Size; i++)
            {
                if (!useslotesinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in useslotesinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < pocketinventory.Size; i++)
            {
                if (!pocketinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in pocketinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < gadgetinventory.Size; i++)
            {
                if (!gadgetinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in gadgetinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < bulletinventory.Size; i++)
            {
                if (!bulletinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bulletinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
        }

        #region ISaveable implementation
        /// <summary>
        /// Serialises each inventory under a short key. These keys must stay identical to the ones
        /// read in SetupLoadedData, or saved slots will not be restored.
        /// </summary>
        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            // Each value is that inventory's own GetSerializedData result, and a new dictionary is
            // built on every call.
            data.Add("maininv", inventory.GetSerializedData());
            data.Add("headinv", headwearinventory.GetSerializedData());
            data.Add("bodyinv", bodywearinventory.GetSerializedData());
            data.Add("legsinv", legswearinventory.GetSerializedData());
            data.Add("bootsinv", bootswearinventory.GetSerializedData());
            data.Add("useinv", useslotesinventory.GetSerializedData());
            data.Add("pockinv", pocketinventory.GetSerializedData());
            data.Add("gadinv", gadgetinventory.GetSerializedData());
            data.Add("bulinv", bulletinventory.GetSerializedData());

            return data;
        }
        /// <summary>
        /// The ID is a constant, so it is the same across runs and across instances.
        /// </summary>
        public string GetUniqueID()
        {
            return "plinvent";
        }
        /// <summary>
        /// Builds the inventories first, since they are null until then, and then restores each one
        /// from the entry GetData wrote under the same key.
        /// </summary>
        public void SetupLoadedData(DataContainer dataContainer)
        {
            CreateInventories();

            inventory.SetSerializedData(dataContainer.GetData("maininv", null));
            headwearinventory.SetSerializedData(dataContainer.GetData("headinv", null));
            bodywearinventory.SetSerializedData(dataContainer.GetData("bodyinv", null));
            legswearinventory.SetSerializedData(dataContainer.GetData("legsinv", null));
            bootswearinventory.SetSerializedData(dataContainer.GetData("bootsinv", null));
            useslotesinventory.SetSerializedData(dataContainer.GetData("useinv", null));
            pocketinventory.SetSerializedData(dataContainer.GetData("pockinv", null));
            gadgetinventory.SetSerializedData(dataContainer.GetData("gadinv", null));
            bulletinventory.SetSerializedData(dataContainer.GetData("bulinv", null));
        }
        /// <summary>
        /// Starting state when there is nothing to load. The main, use, pocket, gadget and bullet
        /// inventories stay empty, and each of the four wear inventories gets one default item, so
        /// a new game starts with four items in total.
        /// </summary>
        public void SetupDefaultData()
        {
            CreateInventories();

            headwearinventory.Add(Item.Create(DefaultHeadWear), 1);
            bodywearinventory.Add(Item.Create(DefaultBodyWear), 1);
            legswearinventory.Add(Item.Create(DefaultLegsWear), 1);
            bootswearinventory.Add(Item.Create(DefaultBootsWear), 1);
        }
        #endregion

        /// <summary>
        /// Resets to the new-game state in three steps whose order matters. First, dependent
        /// properties are told BeRemovedFromSlote while their items are still in the slots. Then
        /// every inventory is cleared. Finally the default wear is added and initialised with
        /// systemsEnvironment.
        /// </summary>
        public void ClearAllandReturnToDefaultState()
        {
            // The main inventory is cleared at once because no SloteMovementDependProperty pass
            // covers it.
            inventory.ClearAll();
            for (int i = 0; i < headwearinventory.Size; i++)
            {
                if(!headwearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in headwearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }                   
                }
            }
            for (int i = 0; i < bodywearinventory.Size; i++)
            {
                if (!bodywearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bodywearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }
                }
            }
            for (int i = 0; i < legswearinventory.Size; i++)
            {
                if (!legswearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in legswearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }
                }
            }
            for (int i = 0; i < bootswearinventory.Size; i++)
            {
                if (!bootswearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bootswearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }
                }
            }
            for (int i = 0; i < useslotesinventory.Size; i++)
            {
                if (!useslotesinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in useslotesinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }
                }
            }
            for (int i = 0; i < pocketinventory.Size; i++)
            {
                if (!pocketinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in pocketinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }
                }
            }
            for (int i = 0; i < gadgetinventory.Size; i++)
            {
                if (!gadgetinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in gadgetinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }
                }
            }
            for (int i = 0; i < bulletinventory.Size; i++)
            {
                if (!bulletinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bulletinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.BeRemovedFromSlote();
                    }
                }
            }

            // Clearing only after the BeRemovedFromSlote passes means each item is still in its
            // slot when its properties are notified.
            headwearinventory.ClearAll();
            bodywearinventory.ClearAll();
            legswearinventory.ClearAll();
            bootswearinventory.ClearAll();
            useslotesinventory.ClearAll();
            pocketinventory.ClearAll();
            gadgetinventory.ClearAll();
            bulletinventory.ClearAll();

            // Default wear goes back in with quantity 1 per slot, the same as in SetupDefaultData.
            headwearinventory.Add(Item.Create(DefaultHeadWear), 1);
            bodywearinventory.Add(Item.Create(DefaultBodyWear), 1);
            legswearinventory.Add(Item.Create(DefaultLegsWear), 1);
            bootswearinventory.Add(Item.Create(DefaultBootsWear), 1);

            // Only the four wear inventories are rescanned, since the others were just cleared and
            // nothing was added to them.
            for (int i = 0; i < headwearinventory.Size; i++)
            {
                if (!headwearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in headwearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < bodywearinventory.Size; i++)
            {
                if (!bodywearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bodywearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < legswearinventory.Size; i++)
            {
                if (!legswearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in legswearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
            for (int i = 0; i < bootswearinventory.Size; i++)
            {
                if (!bootswearinventory.SloteAt(i).IsEmpty)
                {
                    foreach (var depend in bootswearinventory.SloteAt(i).item.GetPropertiesorNull<SloteMovementDependProperty>())
                    {
                        depend.InitSystemEnvironment(systemsEnvironment);
                    }
                }
            }
        }

        /// <summary>
        /// Builds all nine inventories once. The null check on the main inventory alone guards the
        /// rest, so calling both setup methods, or one of them twice, keeps the existing
        /// inventories and their contents. The main inventory gets
        /// MAX_SLOTES_AMOUNT_WITHOUT_POCKETS slots (10); every other inventory has one slot.
        /// </summary>
        private void CreateInventories()
        {
            if (inventory == null)
            {
                inventory = new Inventory<ThingProperty>(MAX_SLOTES_AMOUNT_WITHOUT_POCKETS);
				headwearinventory = new Inventory<HeadWear>(1);
                bodywearinventory = new Inventory<BodyWear>(1);
                legswearinventory = new Inventory<LegsWear>(1);
                bootswearinventory = new Inventory<BootsWear>(1);
                useslotesinventory = new Inventory<Usable>(1);
                pocketinventory = new Inventory<Pocket>(1);
                gadgetinventory = new Inventory<Gadget>(1);
                bulletinventory = new Inventory<Bullet>(1);
            }
        }
    }
}
