/*
 * When something with an ICollectable touches the player and CanCollect is true, its item goes
 * first into the main inventory and then into the use-slot inventory. Any amount that still does
 * not fit stays on the pickup; otherwise the pickup's GameObject is destroyed.
 */
using PlayerSystems.InventorySystem;
using ThingEngine;
using UnityEngine;

namespace PlayerSystems
{
    public class CollectSystem : PlayerSystem
    {
        [SerializeField] 
        private PlayerInventory playerInventory;
        [SerializeField]
        private PlayerSystemsEnvironment systemsEnvironment;

        public void OnTriggerEnter2D(Collider2D collision)
        {
            ICollectable collectable = collision.gameObject.GetComponent<ICollectable>();

            if (collectable != null && collectable.CanCollect)
            {
                // Add returns how much of the amount did not fit.
                int remainingammount=playerInventory.inventory.Add(collectable.GetItem(), collectable.Amount);
                
                if (remainingammount > 0)
                {
                    int notadded = playerInventory.useslotesinventory.Add(collectable.GetItem(), remainingammount);
                    // What lands in the use slot is used from there, so it gets the player's systems.
                    if (notadded < remainingammount)
                    {
                        foreach (var depend in collectable.GetItem().GetPropertiesorNull<SloteMovementDependProperty>())
                        {
                            depend.InitSystemEnvironment(systemsEnvironment);
                        }
                    }
                    remainingammount = notadded;
                }
                
                // Writing the remainder back leaves the pickup in the world with only what was not
                // taken.
                if (remainingammount > 0)
                {
                    collectable.Amount = remainingammount;
                }
                else
                {
                    Destroy(collision.gameObject);
                }
            }
        }
    }

}
