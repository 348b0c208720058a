/*
 * Property that ties an item to a flashlight object in the scene. The first time the systems
 * environment is set, it instantiates the prefab, attaches it to the left hand point and gives it
 * the owning item. Leaving the slot calls RemoveGadget on that object, and destroying the item
 * calls DestroyGadget.
 */
using Gadgets;
using PlayerSystems;
using UnityEngine;

namespace ThingEngine
{
    [CreateAssetMenu(fileName = "Flashlight prop", menuName = "Properties/Gadget/New flashlight", order = 1)]
    public class Flashlight : Gadget
    {
        [SerializeField] private GameObject flashLightPrefab;
        private Gadgets.Flashlight createdFlashlight;
        protected override void OnInitSystemsEnvironment()
        {
            if (createdFlashlight == null)
            {
                createdFlashlight = Instantiate(flashLightPrefab).GetComponent<Gadgets.Flashlight>();
                createdFlashlight.HandPoint = systemsEnvironment.GetSystem<HandController>().LeftHandPoint;
                createdFlashlight.GadgetItem = mainProperty.Item;
            }
        }
        public override void BeRemovedFromSlote()
        {
            if (createdFlashlight != null)
            {
                createdFlashlight.RemoveGadget();
            }
        }
        public override void OnDestroyItem()
        {
            if (createdFlashlight != null)
            {
                createdFlashlight.DestroyGadget();
            }
        }
        public override ThingProperty GetCopy()
        {
            // Only the prefab is copied, so each copy instantiates its own flashlight object.
            Flashlight copy = CreateInstance<Flashlight>();
            copy.flashLightPrefab = flashLightPrefab;
            return copy;
        }
    }
}
