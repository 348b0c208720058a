/*
 * Placement preview for a building. It tints its sprites green or red and shows or hides the
 * place-key hint according to a counter of blocking objects, which callers drive through the
 * CanBeBuilt setter. Assigning false increments the counter and assigning true decrements it, so
 * each false must be paired with a true. Start forces the rigidbody to kinematic and begins in the
 * green state.
 */
using UnityEngine;
using UnityEngine.UI;
using Recipes;

namespace BuildingsEngine
{
    [AddComponentMenu("Buildings/Building layout model")]
    [RequireComponent(typeof(Rigidbody2D))]
    public class BuildingLayoutModel : MonoBehaviour
    {
        [SerializeField] SpriteRenderer[] spriteRenderers;

        Color AllowBuildingColor = new Color(0.1f, 1, 0.1f, 0.4f);
        Color DeclineBuildingColor = new Color(1, 0.1f, 0.1f, 0.4f);


        [SerializeField] private Text PlaceKeyInfo;
        // Если есть столкновение, то строить нельзя, иначе можно
        public GameObject BuildingPrefab;

        /// <summary>
        /// Number of blocking objects, and placement is allowed only at zero. For example, two
        /// false assignments and one true leave 1 and keep the red tint.
        /// </summary>
        private int rigidObjsCount;

        public bool CanBeBuilt
        {
            get { return rigidObjsCount == 0; }
            set
            {
                if(value)
                {
                    rigidObjsCount--;
                }
                else
                {
                    rigidObjsCount++;
                }
                if(rigidObjsCount == 0)
                {
                    DisplayGreenColor();
                }
                else
                {
                    DisplayRedColor();
                }
            }
        }


        void Start()
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            DisplayGreenColor();
            PlaceKeyInfo.text = "[Q] - place";
        }

        private void DisplayRedColor()
        {
            PlaceKeyInfo.gameObject.SetActive(false);
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].color = DeclineBuildingColor;
            }
        }

        private void DisplayGreenColor()
        {
            PlaceKeyInfo.gameObject.SetActive(true);
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].color = AllowBuildingColor;
            }
        }
    }
}
