/*
 * Body-slot equipment that also carries a separate hand sprite beside the shared armor values; its
 * copy passes that sprite on, and Equipment.GetCopy copies the rest.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems;

namespace ThingEngine
{
    [CreateAssetMenu(fileName ="BodyWear",menuName ="Properties/Equipment/New body wear",order =1), System.Serializable]
    public class BodyWear : Equipment
    {
        [SerializeField] private Sprite handInGameImage;

        public Sprite HandInGameImage => handInGameImage;
        protected override Equipment GetEquipmentCopy()
        {
            BodyWear copy = CreateInstance<BodyWear>();
            copy.handInGameImage = handInGameImage;
            return copy;
        }
    }
}
