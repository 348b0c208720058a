using System.Collections;
using CuriousAttributes;
using SaveLoadEngine;
using UnityEngine;

namespace World.Mobs
{
    /// <summary>
    /// Класс, описывающий яйца мух
    /// </summary>
    public class EggsCluster : MonoBehaviour
    {
        /// <summary>
        /// Стандартное состояние
        /// </summary>
        private enum State
        {
            Start = 0,
            Popped = 1
        }

        /// <summary>
        /// Компонент сохраняемого объекта
        /// </summary>
        [SerializeField]
        private SaveableEntity saveableEntity;

        /// <summary>
        /// Трансформ объекта
        /// </summary>
        [SerializeField]
        private Transform mytransform;

        /// <summary>
        /// Аниматор
        /// </summary>
        [SerializeField]
        private Animator myanimator;

        /// <summary>
        /// Источник звука
        /// </summary>
        [SerializeField]
        private AudioSource audioSource;

        /// <summary>
        /// Префаб взрыва кислоты
        /// </summary>
        [SerializeField]
        [Prefab]
        private GameObject AcidExplosion;

        /// <summary>
        /// Минимальное время инкубации
        /// </summary>
        [SerializeField]
        [Min(0f)]
        private float incubationMinTime;

        /// <summary>
        /// Максимальное время инкубации
        /// </summary>
        [SerializeField]
        [Min(0f)]
        private float incubationMaxTime;

        /// <summary>
        /// Префаб мухи
        /// </summary>
        [SerializeField]
        [Prefab]
        private GameObject Fly;

        /// <summary>
        /// Минимальное количество мух, выходимых из яиц
        /// </summary>
        [SerializeField]
        [Min(0)]
        private int minFlyAmount;

        /// <summary>
        /// Максимальное количество мух, выходимых из яиц
        /// </summary>
        [SerializeField]
        [Min(0)]
        private int maxFlyAmount;

        /// <summary>
        /// Состояние
        /// </summary>
        private State state;

        /// <summary>
        /// Динёт ли сейчас задержка перед иньекацией?
        /// </summary>
        private bool isIncubating;

        /// <summary>
        /// Обновление
        /// </summary>
        private void Update()
        {
            if (!isIncubating)
            {
                isIncubating = true;
                StartCoroutine(Incubation());
            }
        }

        /// <summary>
        /// Триггер сработал
        /// </summary>
        /// <param name="collision">Коллайдер, включивший триггер</param>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag == "Player" && state == State.Start)
            {
                Pop();
            }
        }

        /// <summary>
        /// Вывести мух
        /// </summary>
        private void Incubate()
        {
            if (state == State.Start)
            {
                int flyAmount = Random.Range(minFlyAmount, maxFlyAmount + 1);
                for (int i = 0; i < flyAmount; i++)
                {
                    Instantiate(Fly, new Vector2(mytransform.position.x + Random.Range(-0.36f, 0.36f), mytransform.position.y + Random.Range(-0.18f, 0.18f)), Quaternion.identity);
                }

                Pop();
            }
        }

        /// <summary>
        /// Лопнуть пузырь
        /// </summary>
        private void Pop()
        {
            saveableEntity.SaveEntity = false;
            state = State.Popped;
            audioSource.Play();
            Instantiate(AcidExplosion, mytransform.position, Quaternion.identity);
            myanimator.SetInteger("state", (int)state);
        }

        /// <summary>
        /// Корутина, осуществляющая инкубацию
        /// </summary>
        private IEnumerator Incubation()
        {
            yield return new WaitForSecondsRealtime(Random.Range(incubationMinTime, incubationMaxTime));
            Incubate();
        }
    }
}
