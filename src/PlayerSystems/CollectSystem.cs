using PlayerSystems.InventorySystem;
using UnityEngine;

namespace PlayerSystems
{
    public class CollectSystem : PlayerSystem
    {
        [SerializeField] 
        private PlayerInventory playerInventory;

        public void OnTriggerEnter2D(Collider2D collision)
        {
            ICollectable collectable = collision.gameObject.GetComponent<ICollectable>();

            if (collectable != null && collectable.CanCollect)
            {
                int remainingammount=playerInventory.inventory.Add(collectable.GetItem(), collectable.Amount);
                
                if (remainingammount > 0)
                {
                    remainingammount = playerInventory.useslotesinventory.Add(collectable.GetItem(), remainingammount);
                }
                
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
