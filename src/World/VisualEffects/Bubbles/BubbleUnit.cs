using System.Collections;
using UnityEngine;

namespace World.VisualEffects.Bubbles
{
    /// <summary>
    /// Пузырь
    /// </summary>
    [AddComponentMenu("World/Visual effects/Bubble unit")]
    public class BubbleUnit : MonoBehaviour
    {
        /// <summary>
        /// Аниматор
        /// </summary>
        [SerializeField]
        private Animator myanimator;

        /// <summary>
        /// Спрайт-рендерер
        /// </summary>
        [SerializeField]
        private SpriteRenderer spriteRenderer;

        /// <summary>
        /// Источник звука
        /// </summary>
        [SerializeField]
        private AudioSource audioSource;

        /// <summary>
        /// Имеет паузу
        /// </summary>
        [SerializeField]
        private bool hasPause = true;

        /// <summary>
        /// Минимальное время паузы
        /// </summary>
        [SerializeField]
        [Min(0f)]
        private float minPause = 2f;

        /// <summary>
        /// Максимальное время паузы
        /// </summary>
        [SerializeField]
        [Min(0f)]
        private float maxPause = 5f;

        /// <summary>
        /// Объект пузыря находится на паузе?
        /// </summary>
        private bool isPause;

        /// <summary>
        /// Обновление
        /// </summary>
        private void Update()
        {
            if (hasPause)
            {
                if (!isPause)
                {
                    isPause = true;
                    StartCoroutine(Pause());
                }
            }
        }

        /// <summary>
        /// Корутина, осуществляющая паузу пузыря
        /// </summary>
        private IEnumerator Pause()
        {
            yield return new WaitForSecondsRealtime(Random.Range(minPause, maxPause));
            spriteRenderer.enabled = true;
            myanimator.SetTrigger("bubbling");
        }

        /// <summary>
        /// Бульк
        /// </summary>
        private void OnBubbleSound()
        {
            audioSource.Play();
        }

        /// <summary>
        /// Закончена анимация
        /// </summary>
        private void OnAnimationFinished()
        {
            if (hasPause)
            {
                spriteRenderer.enabled = false;
                isPause = false;
            }
        }
    }
}
