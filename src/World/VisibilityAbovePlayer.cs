using System.Collections;
using UnityEngine;

namespace World
{
    /// <summary>
    /// Компонент, управления видемостью объекта, когда игрок проходит позади него
    /// </summary>
    [AddComponentMenu("World/Visibility above player")]
    public class VisibilityAbovePlayer : MonoBehaviour
    {
        /// <summary>
        /// Спрайт-рендерер, отображающий объект
        /// </summary>
        [SerializeField]
        private SpriteRenderer spriteRenderer;

        /// <summary>
        /// Видемость
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        private float visibility = 0.3f;

        /// <summary>
        /// Значение видемости по умолчанию
        /// </summary>
        private float defaultVisibility;

        /// <summary>
        /// Был ли задетектирован игрок?
        /// </summary>
        private bool isPlayerDetected;

        /// <summary>
        /// Объект был активирован
        /// </summary>
        private void OnEnable()
        {
            defaultVisibility = spriteRenderer.color.a;
        }

        /// <summary>
        /// В триггер кто-то входит
        /// </summary>
        /// <param name="collision">Объект, входящий в триггер</param>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!isPlayerDetected && collision.gameObject.tag == "Player")
            {
                isPlayerDetected = true;
                StopAllCoroutines();
                StartCoroutine(MakingInvisible());
            }
        }

        /// <summary>
        /// Корутина, делающая объект нёввидимым
        /// </summary>
        private IEnumerator MakingInvisible()
        {
            float deltaValue = 0.1f;
            for (int i = 0; i < 10; i++)
            {
                Color color = spriteRenderer.color;
                if (color.a <= visibility)
                {
                    color.a = visibility;
                    spriteRenderer.color = color;
                    break;
                }
                else
                {
                    color.a -= deltaValue;
                    spriteRenderer.color = color;

                    yield return new WaitForSecondsRealtime(deltaValue);
                }
            }
        }

        /// <summary>
        /// Корутина, делающая объект видимым
        /// </summary>
        private IEnumerator MakingVisible()
        {
            float deltaValue = 0.1f;
            for (int i = 0; i < 10; i++)
            {
                Color color = spriteRenderer.color;
                if (color.a >= defaultVisibility)
                {
                    spriteRenderer.color = new Color(color.r, color.g, color.b, defaultVisibility);
                    break;
                }
                else
                {
                    color.a += deltaValue;
                    spriteRenderer.color = color;

                    yield return new WaitForSecondsRealtime(deltaValue);
                }
            }

            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, defaultVisibility);
        }

        /// <summary>
        /// Выход из триггера
        /// </summary>
        /// <param name="collision">Вышедший из триггера объект</param>
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (isPlayerDetected && collision.gameObject.tag == "Player")
            {
                isPlayerDetected = false;
                StopAllCoroutines();
                StartCoroutine(MakingVisible());
            }
        }
    }
}
