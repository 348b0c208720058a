using System.Collections;
using UnityEngine;
using ToolEngine;
using InventoryEngine;
using ThingEngine;
using CuriousAttributes;
using World.Events.Nature;

namespace World
{
    /// <summary>
    /// Компонент, описыващий точку, из которой извлекается ресурс
    /// </summary>
    [AddComponentMenu("World/Resource point")]
    public class ResourcePoint : MonoBehaviour, IMineable, IEartquakeDamagable
    {
        /// <summary>
        /// Добыча ресурса в точке
        /// </summary>
        [SerializeField]
        [Prefab]
        private GameObject worldItem;

        /// <summary>
        /// Звук уничтожения точки
        /// </summary>
        [SerializeField]
        private AudioSource destroyingSound;

        /// <summary>
        /// Рендереры спрайтов точки
        /// </summary>
        [SerializeField]
        private SpriteRenderer[] renderers;

        /// <summary>
        /// Время уничтожения точки
        /// </summary>
        [SerializeField]
        [Min(0)]
        private float DestroyingTime;

        /// <summary>
        /// Тип инструмента для добычи ресурса в точке
        /// </summary>
        [SerializeField]
        private MineTool.MineType mineType;

        /// <summary>
        /// Прочность точки ресурсов
        /// </summary>
        [SerializeField]
        [Min(0f)]
        private float strength;

        /// <summary>
        /// Уничтожается ли ресурсная точка?
        /// </summary>
        private bool isDestroying;

        /// <summary>
        /// Ресурсы из этой точки
        /// </summary>
        [SerializeField]
        private Resource[] resources = new Resource[0];

        /// <summary>
        /// Класс, описывающий ресурс
        /// </summary>
        [System.Serializable]
        private class Resource
        {
            /// <summary>
            /// Вещь
            /// </summary>
            public Thing thing;

            /// <summary>
            /// Минимальное количество
            /// </summary>
            [Min(0)]
            public int MinAmount;

            /// <summary>
            /// Максимальное количество
            /// </summary>
            [Min(0)]
            public int MaxAmount;
        }

        /// <summary>
        /// Прочность точки
        /// </summary>
        public float Strength
        {
            get
            {
                return strength;
            }
            set
            {
                strength = value;
                // Так как прочность закончилась - уничтожить точку
                if (strength <= 0)
                {
                    DestroyPoint();
                }
            }
        }

        /// <summary>
        /// Тип инструмента
        /// </summary>
        public MineTool.MineType MineType
        {
            get
            {
                return mineType;
            }
        }

        /// <summary>
        /// Уничтожить точку
        /// </summary>
        private void DestroyPoint()
        {
            if (!isDestroying)
            {
                isDestroying = true;
                StartCoroutine(Destroying());
            }
        }

        /// <summary>
        /// Корутина, осуществляющая уничтожение точки
        /// </summary>
        private IEnumerator Destroying ()
        {
            destroyingSound.Play();
            float opacity = 1f;

           
            for (int i = 0; i < 100; i++)
            {
                opacity = (100 - i) / 100f;
                for (int r = 0; r < renderers.Length; r++)
                {
                    renderers[r].color = new Color(renderers[r].color.r, renderers[r].color.g, renderers[r].color.b, opacity);
                }

                yield return new WaitForSecondsRealtime(DestroyingTime / 100f);
            }

            for (int r = 0; r < resources.Length; r++)
            {
                GameObject worldItem = Instantiate(this.worldItem);
                worldItem.transform.position = transform.position;

                WorldItem item = worldItem.GetComponent<WorldItem>();
                item.Item = InventoryEngine.Item.Create(resources[r].thing);
                item.Amount = Random.Range(resources[r].MinAmount, resources[r].MaxAmount + 1);
            }


            Destroy(transform.gameObject);
        }

        /// <summary>
        /// Добавляет повреждение от землетрясения
        /// </summary>
        /// <param name="damage">Упона от землетрясения</param>
        public void AddEartquakeDamage(float damage)
        {
            Strength -= damage / 20f;
        }
    }
}
