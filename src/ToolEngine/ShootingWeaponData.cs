/*
 * Chooses which projectile prefab a shooting weapon fires by matching the Thing in slot 0 of an
 * ammo inventory against the bulletsData list. Assigning Inventory moves the change listener to
 * the new inventory and reselects at once, and every later change in that inventory reselects
 * again. The weapon reads SelectedBulletType to spawn the prefab and calls DeleteOneCurrentBullet
 * to spend one unit.
 */
using System.Collections.Generic;
using UnityEngine;
using ThingEngine;
using InventoryEngine;
using PlayerSystems.InventorySystem;

namespace ToolEngine
{
    [AddComponentMenu("Tools/Shooting weapon data")]
    public class ShootingWeaponData : MonoBehaviour
    {
        /// <summary>
        /// Order matters: the first entry whose Thing equals the slot's thing wins.
        /// </summary>
        [SerializeField] private BulletData[] bulletsData;
        private BulletData selectedBulletType;
        private Inventory<ThingEngine.Bullet> inventory;

        public BulletData SelectedBulletType => selectedBulletType;
        public Inventory<ThingEngine.Bullet> Inventory
        {
            set
            {
                if (inventory != null)
                {
                    inventory.RemoveListener(OnInventoryChanged);
                }
                inventory = value;
                if (inventory != null)
                {
                    inventory.AddListener(OnInventoryChanged);
                }
                SelectBulletType();
            }
            get
            {
                return inventory;
            }
        }
        private void OnInventoryChanged()
        {
            SelectBulletType();
        }
        private void SelectBulletType()
        {
            // With no inventory, the previous selection is left unchanged.
            if (inventory != null)
            {
                if (!inventory.SloteAt(0).IsEmpty)
                {
                    for (int i = 0; i < bulletsData.Length; i++)
                    {
                        if (bulletsData[i].Thing == inventory.SloteAt(0).item.thing)
                        {
                            selectedBulletType = bulletsData[i];
                            return;
                        }
                    }
                    // Ammo of a type not listed here leaves nothing selected, so the weapon has
                    // nothing to spawn.
                    selectedBulletType = null;
                }
                else
                {
                    selectedBulletType = null;
                }
            }
        }
        public void DeleteOneCurrentBullet()
        {
            if (inventory != null)
            {
                // Removes one unit of the selected Thing, so it expects SelectedBulletType to be
                // set, which Bow checks before calling.
                inventory.Remove(selectedBulletType.Thing, 1);
            }
        }
        private void OnDestroy()
        {
            if (inventory!=null)
            {
                inventory.RemoveListener(OnInventoryChanged);
            }
        }

        /// <summary>
        /// Pairs an inventory Thing with the prefab spawned when that Thing is fired.
        /// </summary>
        [System.Serializable]
        public class BulletData
        {
            [SerializeField] private Thing bulletThing;
            [SerializeField] private GameObject bulletPrefab;

            public Thing Thing=>bulletThing;
            public GameObject Prefab=>bulletPrefab;
        }
    }
}
