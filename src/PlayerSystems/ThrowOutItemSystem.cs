/*
 * Drops the contents of an inventory slot into the world as a new world item and empties the slot.
 * The item lands throwDistance units from the player in the direction the player faces.
 */
using UnityEngine;
using CuriousAttributes;
using InventoryEngine;

namespace PlayerSystems
{
    public class ThrowOutItemSystem : MonoBehaviour
    {
        [SerializeField] private PlayerAnimator playerAnimator;
        [SerializeField] private Transform playerTransform;
        [SerializeField, Min(0)] private float throwDistance = 2;
        [SerializeField, Prefab] private GameObject worldItemPrefab;
        public void ThrowOut(Slote slote)
        {
            if (slote.IsEmpty)
                return;

            Vector2 pos = Vector2.zero;
            // For example, a player at (3, 4) facing Left with throwDistance 2 drops the item at
            // (1, 4). A direction not listed leaves pos at the world origin.
            switch (playerAnimator.AnimationDirection)
            {
                case PlayerAnimator.Animation_Direction.Up:                    pos = (Vector2)playerTransform.position + new Vector2(0, throwDistance); break;
                case PlayerAnimator.Animation_Direction.Down:                  pos = (Vector2)playerTransform.position + new Vector2(0, -throwDistance); break;
                case PlayerAnimator.Animation_Direction.Right:                 pos = (Vector2)playerTransform.position + new Vector2(throwDistance, 0); break;
                case PlayerAnimator.Animation_Direction.Left:                  pos = (Vector2)playerTransform.position + new Vector2(-throwDistance, 0); break;
            }
            GameObject newWorldItem = Instantiate(worldItemPrefab);
            newWorldItem.transform.position = pos;
            World.WorldItem worldItem = newWorldItem.GetComponent<World.WorldItem>();
            worldItem.Item = slote.item;
            worldItem.Amount = slote.Amount;

            // The slot is cleared only after its item and amount have been copied into the world
            // item.
            slote.SetItem(null, 0);
        }
    }
}
