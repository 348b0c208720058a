/*
 * Runs a bird that switches between sitting still and flying in a straight line, with a random
 * length for each phase. Update works as a two-state machine. On the first frame of each phase,
 * gated by wasInvoked, it sets the sound, heading and sprite facing, then starts InvokeState.
 * InvokeState sets the animator, waits in real time, then switches the state and clears wasInvoked
 * so the next phase's setup runs. A player or Mob entering the trigger while the bird is idle
 * cancels the idle timer and starts a flight at once.
 */
using System.Collections;
using CuriousAttributes;
using Database.World;
using UnityEngine;

namespace World.Mobs
{
    public class Bird : MonoBehaviour
    {
        /// <summary>
        /// Состояние
        /// </summary>
        private enum BirdState
        {
            /// <summary>
            /// InvokeState sends each value to the animator as its "state" integer.
            /// </summary>
            Idle = 0,
            Fly = 1
        }

        /// <summary>
        /// Трансформ объекта
        /// </summary>
        [SerializeField]
        [Tab("Components")]
        private Transform birdTransform;

        /// <summary>
        /// Спрайт-рендерер
        /// </summary>
        [SerializeField]
        [Tab("Components")]
        private SpriteRenderer birdRenderer;

        /// <summary>
        /// Аниматор
        /// </summary>
        [SerializeField]
        [Tab("Components")]
        private Animator birdAnimator;

        /// <summary>
        /// Источник звука
        /// </summary>
        [SerializeField]
        [Tab("Audio")]
        private AudioSource audioSource;

        /// <summary>
        /// Крик вороны
        /// </summary>
        [SerializeField]
        [Tab("Audio")]
        private AudioClip birdCry;

        /// <summary>
        /// Полёт
        /// </summary>
        [SerializeField]
        [Tab("Audio")]
        private AudioClip birdFly;

        /// <summary>
        /// Скорость полёта
        /// </summary>
        [SerializeField]
        [Tab("Values")]
        [Min(0f)]
        private float flySpeed;

        /// <summary>
        /// Минимальное время покоя
        /// </summary>
        [SerializeField]
        [Tab("Values")]
        [Min(0f)]
        private float idleMinTime;

        /// <summary>
        /// Максимальное время покоя
        /// </summary>
        [SerializeField]
        [Tab("Values")]
        [Min(0f)]
        private float idleMaxTime;

        /// <summary>
        /// Минимальное время полёта
        /// </summary>
        [SerializeField]
        [Tab("Values")]
        [Min(0f)]
        private float flyMinTime;

        /// <summary>
        /// Максимальное врея полёта
        /// </summary>
        [SerializeField]
        [Tab("Values")]
        [Min(0f)]
        private float flyMaxTime;

        /// <summary>
        /// Направление спрайта по умолчанию - вправо?
        /// </summary>
        [SerializeField]
        [Tab("Values")]
        [Min(0f)]
        private bool isRightDirectionDefault;

        /// <summary>
        /// Данные размеров мира
        /// </summary>
        [SerializeField]
        private WorldSizeData worldSizeData;

        /// <summary>
        /// Текущее состояние
        /// </summary>
        private BirdState state;

        /// <summary>
        /// Вызвано ли перемещение
        /// </summary>
        private bool wasInvoked;

        /// <summary>
        /// Вектор перемещения
        /// </summary>
        private Vector2 delta;

        /// <summary>
        /// Обновление
        /// </summary>
        private void Update()
        {
            // state starts as Idle and wasInvoked as false, so the first frame starts the idle
            // timer.
            if (state == BirdState.Idle)
            {
                // Idle birds draw at order 0 and flying ones at order 1, so a flying bird draws
                // over order-0 sprites in its sorting layer.
                birdRenderer.sortingOrder = 0;
                if (!wasInvoked)
                {
                    StopSound();
                    wasInvoked = true;
                    // Random.Range with floats can return either bound, so the rest lasts from
                    // idleMinTime to idleMaxTime seconds inclusive.
                    StartCoroutine(InvokeState(BirdState.Idle, BirdState.Fly, Random.Range(idleMinTime, idleMaxTime)));
                }
            }

            if (state == BirdState.Fly)
            {
                birdRenderer.sortingOrder = 1;
                if (!wasInvoked)
                {
                    PlaySound(birdFly);
                    // Выбрать случайный угол и перевести его в радианы
                    float angle = Random.Range(-30f, 30f) * Mathf.Deg2Rad;
                    // Random.Range(0, 2) returns 0 or 1, which becomes -1 or +1, so the heading
                    // points left or right within 30 degrees of horizontal; for example an angle
                    // of 20° with sign -1 gives about (-0.94, -0.34).
                    delta = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * (Random.Range(0, 2) * 2 - 1);
                    // Within 5 units of a world edge, an outward component is mirrored so the
                    // flight heads back inside; for example at x = LeftDownCorner.x + 3, a delta.x
                    // of -0.94 becomes 0.94.
                    if (worldSizeData.LeftDownCorner.x + 5f > birdTransform.position.x)
                    {
                        if (delta.x < 0f)
                        {
                            delta = new Vector2(-delta.x, delta.y);
                        }
                    }
                    else if (worldSizeData.RightUpCorner.x - 5f < birdTransform.position.x)
                    {
                        if (delta.x > 0f)
                        {
                            delta = new Vector2(-delta.x, delta.y);
                        }
                    }

                    // The vertical check works the same way against the bottom and top bounds,
                    // separately from the horizontal one.
                    if (worldSizeData.LeftDownCorner.y + 5f > birdTransform.position.y)
                    {
                        if (delta.y < 0f)
                        {
                            delta = new Vector2(delta.x, -delta.y);
                        }
                    }
                    else if (worldSizeData.RightUpCorner.y - 5f < birdTransform.position.y)
                    {
                        if (delta.y > 0f)
                        {
                            delta = new Vector2(delta.x, -delta.y);
                        }
                    }

                    // The sprite is made to face the direction of travel whichever way the art is
                    // drawn: with right-facing art, any delta.x that is not positive turns flipX
                    // on.
                    if (isRightDirectionDefault)
                    {
                        birdRenderer.flipX = !(delta.x > 0f);
                    }
                    else
                    {
                        birdRenderer.flipX = delta.x > 0f;
                    }

                    wasInvoked = true;
                    // Setting wasInvoked before starting the coroutine stops later frames from
                    // rolling a new heading until InvokeState clears it.
                    StartCoroutine(InvokeState(BirdState.Fly, BirdState.Idle, Random.Range(flyMinTime, flyMaxTime)));
                }

                // Movement runs every frame of the flight and scales with Time.deltaTime, while
                // the phase timer counts real time, so a changed Time.timeScale slows the motion
                // but not the length of the flight.
                birdTransform.Translate(delta * flySpeed * Time.deltaTime);
            }
        }

        /// <summary>
        /// Проиграть звук крика
        /// </summary>
        private void PlayCrySound()
        {
            // Goes through PlaySound, so the cry cuts off any flight sound that is playing.
            PlaySound(birdCry);
        }

        /// <summary>
        /// Корутина, задающая время нахождения в состоянии
        /// </summary>
        /// <param name="newState">Новое состояние</param>
        /// <param name="time">Время покоя</param>
        /// <param name="nextState">Следующее состояние</param>
        private IEnumerator InvokeState(BirdState newState, BirdState nextState, float time)
        {
            // StartCoroutine runs this body up to the first yield at once, so the state and the
            // animator parameter change within the caller's frame.
            state = newState;
            birdAnimator.SetInteger("state", (int)state);
            // WaitForSecondsRealtime ignores Time.timeScale, so phases keep timing out even at a
            // zero time scale.
            yield return new WaitForSecondsRealtime(time);
            state = nextState;
            // Clearing wasInvoked lets the next Update run the entry setup for nextState.
            wasInvoked = false;
        }

        /// <summary>
        /// Триггер сработал
        /// </summary>
        /// <param name="collision">Объект, задевший триггер</param>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // A bird that is already flying ignores new contacts, so its heading and timer stay as
            // chosen.
            if (state == BirdState.Fly)
            {
                return;
            }

            if (collision.gameObject.tag == "Player")
            {
                // StopAllCoroutines cancels the pending idle timer; otherwise that timer would
                // later clear wasInvoked mid-flight and Update would pick a new heading and start
                // a second timer.
                StopAllCoroutines();
                state = BirdState.Fly;
                // Clearing wasInvoked makes the next Update run the flight setup, and that setup
                // also sets the animator through InvokeState.
                wasInvoked = false;
            }
            else if (collision.gameObject.GetComponent<Mob>() != null)
            {
                StopAllCoroutines();
                state = BirdState.Fly;
                wasInvoked = false;
            }
        }

        /// <summary>
        /// Проиграть звук
        /// </summary>
        /// <param name="clip">Звуковой файл</param>
        private void PlaySound(AudioClip clip)
        {
            // Stopping before swapping the clip makes the new clip play from its start.
            audioSource.Stop();
            audioSource.clip = clip;
            audioSource.Play();
        }

        /// <summary>
        /// Остановить звук
        /// </summary>
        private void StopSound()
        {
            audioSource.Stop();
        }
    }
}
