/*
 * Gives an object one of several sprite variants, each with a sprite and an X flip, and saves the
 * chosen index so the same look returns on load. The index starts at -1 as an unchosen marker. The
 * save system sets it through SetupLoadedData or SetupDefaultData, and Start picks a random
 * variant only if neither has run.
 */
using SaveLoadEngine;
using System.Collections.Generic;
using UnityEngine;

namespace World
{
    /// <summary>
    /// Игровой объект с вариацией во внешнем вмде
    /// </summary>
    [AddComponentMenu("World/Outlook variation")]
    public class OutlookVariation : MonoBehaviour, ISaveable
    {
        /// <summary>
        /// Вариация во внешнем виде спрайта
        /// </summary>
        [System.Serializable]
        private class Variation
        {
            [SerializeField]
            private Sprite sprite;
            [SerializeField]
            private bool flipX;

            /// <summary>
            /// Спрайт объекта
            /// </summary>
            public Sprite Image
            {
                get
                {
                    return sprite;
                }
            }

            /// <summary>
            /// Нужно ли перевертывать объект по x кординате?
            /// </summary>
            public bool FlipX
            {
                get
                {
                    return flipX;
                }
            }
        }

        [SerializeField]
        private SpriteRenderer spriteRenderer;
        [SerializeField]
        private Variation[] variations;

        private int id = -1;

        private void Start()
        {
            if(id == -1)
            {
                // The int max of Range is exclusive, so with 4 variations the index is 0 to 3.
                id = Random.Range(0, variations.Length);
                SetOutlook(id);
            }
        }

        /// <summary>
        /// Установить текущий вид объекта
        /// </summary>
        /// <param name="id"></param>
        private void SetOutlook(int id)
        {
            // Clamping keeps a saved index inside the array: 7 with 4 variations shows variation
            // 3, while the unclamped id is what gets saved again.
            spriteRenderer.sprite = variations[Mathf.Clamp(id, 0, variations.Length - 1)].Image;
            spriteRenderer.flipX = variations[Mathf.Clamp(id, 0, variations.Length - 1)].FlipX;
        }

        public string GetUniqueID()
        {
            return "outlvar";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("id", id);
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            // If the save has no id, a fresh random index is used as the default.
            id = (int)dataContainer.GetData("id", Random.Range(0, variations.Length));
            SetOutlook(id);
        }

        public void SetupDefaultData()
        {
            id = Random.Range(0, variations.Length);
            SetOutlook(id);
        }
    }
}
