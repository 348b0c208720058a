using UnityEngine;
using System.Collections.Generic;
using BuildingsEngine;

namespace World
{
    /// <summary>
    /// Компонент, описывающий жесткие объекты, на которые нельзя ставить здания и не влияющие игрока
    /// </summary>
    [AddComponentMenu("World/Rigid object")]
    public class RigidObject : MonoBehaviour
    {
        /// <summary>
        /// Соприкасается ли объект с землей
        /// </summary>
        private bool isGrounded = true;

        /// <summary>
        /// Соприкасается ли объект с землей?
        /// </summary>
        public bool IsGrounded
        {
            get
            {
                return isGrounded;
            }
            set
            {
                if (value != isGrounded)
                {
                    for (int i = 0; i < layoutModels.Count; i++)
                    {
                        layoutModels[i].CanBeBuilt = !value;
                    }
                }

                isGrounded = value;
            }
        }

        /// <summary>
        /// Список "Макетов" зданий, в которых соприкосается данный объект
        /// </summary>
        private List<BuildingLayoutModel> layoutModels = new List<BuildingLayoutModel>();

        /// <summary>
        /// Активация триггера
        /// </summary>
        /// <param name="collision">Объект, активирующий триггер</param>
        public void OnTriggerEnter2D(Collider2D collision)
        {
            BuildingLayoutModel model = collision.gameObject.GetComponent<BuildingLayoutModel>();
            if (model != null)
            {
                if (isGrounded)
                {
                    model.CanBeBuilt = false;
                }

                layoutModels.Add(model);
            }
        }

        /// <summary>
        /// Выход из триггера
        /// </summary>
        /// <param name="collision">Объект, выходящий из триггера</param>
        public void OnTriggerExit2D(Collider2D collision)
        {
            BuildingLayoutModel model = collision.gameObject.GetComponent<BuildingLayoutModel>();
            if (model != null)
            {
                if (isGrounded)
                {
                    model.CanBeBuilt = true;
                }

                layoutModels.Remove(model);
            }
        }
    }
}
