/*
 * Storage building whose inventory of slotesCount slots is shown in the right half of the
 * inventory screen when opened, and which saves its health and inventory. CreateInventory builds
 * the inventory only once, and Start, SetupLoadedData and SetupDefaultData all call it. Whichever
 * of these runs first creates the inventory, and later calls leave it and its loaded contents
 * untouched.
 */
using UnityEngine;
using InventoryEngine;
using ThingEngine;
using PlayerSystems;
using UnityEngine.UI;
using GameGUI.Inventory;
using System.Collections.Generic;
using SaveLoadEngine;
using CuriousAttributes;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Chest")]
    public class Chest : OpenableBuilding, ISaveable
    {
        public Inventory<ThingProperty> inventory { get; private set; }

        [SerializeField, Min(1)] int slotesCount;

        protected override void Start()
        {
            base.Start();
            CreateInventory();
        }

        protected override void Update()
        {
            base.Update();
        }

        private void CreateInventory()
        {
            if(inventory == null)
            {
                inventory = new Inventory<ThingProperty>(slotesCount);
            }
        }

        public string GetUniqueID()
        {
            return "chest";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            data.Add("health", Health);
            data.Add("inv", inventory.GetSerializedData());
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            CreateInventory();

            // A missing "health" entry falls back to the current Health. Assigning through Health
            // destroys the chest if the saved value is zero or below.
            Health = (float)dataContainer.GetData("health", Health);
            inventory.SetSerializedData(dataContainer.GetData("inv", null));

        }

        public void SetupDefaultData()
        {
            CreateInventory();
        }

        protected override void OnInventoryHalfInit(RightHalfInventory rightHalf)
        {
            ((SimpleInventoryHalf)rightHalf).Inventory = inventory;
        }
    }
}
