/*
 * Spawns blood splatter images at random spots on the screen whenever the damage system reports
 * physical damage. The number of splatters grows with the damage, and the player's current health
 * decides each splatter's WaitingTime.
 */
using UnityEngine;
using World.DamageEngine;
using VitalStatsEngine;

namespace GameGUI.VisualEffects
{
    public class ScreenBloodDisplay : MonoBehaviour
    {
        [SerializeField] private RectTransform bloodParentObject; //его прямоугольник определяет область появления крови

        [SerializeField] private GameObject[] bloodObjects;

        [SerializeField] private EntityStats entityStats; //из него берется запись о текущем количестве здоровья игрока
        [SerializeField] private DamageApplySystem damageApplySystem;

        private void Start()
        {
            damageApplySystem.AddOnPhysicsDamageAppliedListener(OnPhysicsDamage);
        }

        private void OnPhysicsDamage(float damage, GameObject attacker)
        {
            //кол-во кровяных пятен для появления на экране зависит от урона
            int bloodCount = 0;
            // Damage below 1 gives no splatters, 1 to under 5 gives 1, under 13 gives 2, under 20
            // gives 3, and anything higher gives 4; for example, damage 12 gives 2.
            if (damage < 1)
                bloodCount = 0;
            else if (damage < 5)
                bloodCount = 1;
            else if (damage < 13)
                bloodCount = 2;
            else if (damage < 20)
                bloodCount = 3;
            else
                bloodCount = 4;

            for (int i = 0; i < bloodCount; i++)
            {
                // Each splatter is a random prefab from bloodObjects, which must not be empty when
                // a splatter is spawned.
                GameObject bloodObject = Instantiate(bloodObjects[Random.Range(0, bloodObjects.Length)]);
                RectTransform bloodRectTransform = bloodObject.GetComponent<RectTransform>();

                bloodRectTransform.SetParent(bloodParentObject);
                // rect.x and rect.y give the rect's corner relative to its pivot, so any point
                // inside bloodParentObject's rect can be picked in its local space.
                bloodRectTransform.localPosition = new Vector3(
                    Random.Range(bloodParentObject.rect.x, bloodParentObject.rect.x + bloodParentObject.rect.width), 
                    Random.Range(bloodParentObject.rect.y, bloodParentObject.rect.y + bloodParentObject.rect.height), 
                    0f); //область для появления относительно bloodParentObject

                // Health is read again for each splatter; above 80 gives 1, above 50 gives 2,
                // above 25 gives 4, else 6, so health 30 sets WaitingTime to 4.
                float health = entityStats.stats.GetIndicator("health").Value;
                if (health > 80)
                    bloodObject.GetComponent<BloodObject>().WaitingTime = 1f;
                else if (health > 50)
                    bloodObject.GetComponent<BloodObject>().WaitingTime = 2f;
                else if (health > 25)
                    bloodObject.GetComponent<BloodObject>().WaitingTime = 4f;
                else
                    bloodObject.GetComponent<BloodObject>().WaitingTime = 6f;
            }
        }
    }
}
