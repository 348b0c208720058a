/*
 * Base class for every mob: it runs a small state machine in which exactly one State is current,
 * and states call back into it for sound and animation. Start subscribes to the "health" indicator
 * and calls Death when health crosses from above zero to zero or below. Death removes the mob's
 * record from the spawner by its saveable ID and destroys the GameObject, and subclasses may
 * override it to delay that. StopStateMachine is one-way: after it runs, every SetBehaviourState
 * call is ignored, so it locks in whatever state is current.
 */
using UnityEngine;
using SaveLoadEngine;
using PlayerSystems;
using CuriousAttributes;
using VitalStatsEngine;
using World.Generation.MobSpawners;

namespace World.Mobs
{
    public abstract class Mob : MonoBehaviour, IInformative
    {
        [SerializeField] protected string mobName;
        [Tab("Components")]
        [SerializeField] protected Transform mobTransform;
        [Tab("Components")]
        [SerializeField] protected SaveableEntity saveableEntity;
        [Tab("Components")]
        [SerializeField] protected EntityStats entityStats;
        [Tab("States")]
        [SerializeField] protected States.State defaultState;
        [ExpandGroup("Animation")]
        [SerializeField] protected Animator animator;
        [ExpandGroup("Animation")]
        [SerializeField] protected string variableStateName = "state";
        [ExpandGroup("Audio")]
        [SerializeField] protected AudioSource audioSource;

        /// <summary>
        /// Null until the first SetBehaviourState call, which is why the switch methods check it
        /// before stopping the old state.
        /// </summary>
        private States.State currentState;
        /// <summary>
        /// Nothing in this class sets this back to true once StopStateMachine clears it.
        /// </summary>
        private bool isStateMachineWorking = true;

        public Transform MobTransform
        {
            get
            {
                return mobTransform;
            }
        }

        public States.State CurrentState
        {
            get
            {
                return currentState;
            }
        }

        /// <summary>
        /// Overrides must call base.Start, or the health subscription is missing and Death never
        /// fires from damage.
        /// </summary>
        protected virtual void Start()
        {
            entityStats.stats.GetIndicator("health").OnValueChangedEvent += OnHealthChanged;
            // Seeding the previous value means a mob that starts at zero health does not die until
            // its health first rises above zero and falls again.
            healthPrevValue = entityStats.stats.GetIndicator("health").Value;
        }

        private float healthPrevValue;
        private void OnHealthChanged(Indicator indicator, float newvalue)
        {
            // Death fires only on the crossing into non-positive health: 10 to -5 triggers it, -5
            // to -8 does not, so further hits on a dying mob do not call Death again.
            if (newvalue <= 0 && healthPrevValue > 0)
            {
                // The previous value is stored before Death runs, so a health change raised during
                // Death already sees the new value.
                healthPrevValue = newvalue;
                Death();
            }
            else
            {
                healthPrevValue = newvalue;
            }
        }

        protected void StopStateMachine()
        {
            isStateMachineWorking = false;
        }

        /// <summary>
        /// Passing the current state again does nothing, so the state is not restarted. Null falls
        /// back to defaultState; if default is already current, null still differs from it, so
        /// default is stopped and started again.
        /// </summary>
        public void SetBehaviourState(States.State newState)
        {
            if (!isStateMachineWorking)
                return;

            if (newState != currentState)
            {
                if (currentState != null)
                {
                    currentState.StopWork();
                }

                currentState = newState;

                if (currentState == null)
                {
                    currentState = defaultState;
                }
                currentState.StartWork();
            }
        }

        /// <summary>
        /// Same switching rules as the overload above, but the new state is started with a time
        /// value and a finish callback. SimpleWalkingMob passes 1.5 or 2 with its OnStateFinished
        /// handler.
        /// </summary>
        public void SetBehaviourState(States.State newState, float deltaTime, States.State.OnStateWorkFinished callback)
        {
            if (!isStateMachineWorking)
                return;

            if (newState != currentState)
            {
                if (currentState != null)
                {
                    currentState.StopWork();
                }

                currentState = newState;

                if (currentState == null)
                {
                    currentState = defaultState;
                }
                currentState.StartWork(deltaTime, callback);
            }
        }

        public void SetDefaultState()
        {
            SetBehaviourState(defaultState);
        }

        /// <summary>
        /// A null clip leaves the current sound playing. Stopping first makes a new clip start from
        /// its beginning, even when it is the same clip.
        /// </summary>
        public void PlaySound(AudioClip clip, bool loop)
        {
            if (clip == null)
                return;

            audioSource.Stop();
            audioSource.loop = loop;
            audioSource.clip = clip;
            audioSource.Play();
        }

        public void StopSound()
        {
            audioSource.Stop();
        }

        /// <summary>
        /// Only sets the integer; what each number shows is decided by the Animator controller and
        /// by the values each state is configured with.
        /// </summary>
        public void PlayAnimation(int index)
        {
            animator.SetInteger(variableStateName, index);
        }

        public string Name
        {
            get { return mobName; }
        }

        public float MaxHealth
        {
            get
            {
                return entityStats.stats.GetIndicator("health").MAX_VALUE;
            }
        }

        public float CurrentHealth
        {
            get
            {
                return entityStats.stats.GetIndicator("health").Value;
            }
        }

        /// <summary>
        /// Runs from OnHealthChanged. SimpleWalkingMob overrides it to play a death state first and
        /// calls this base version once that state finishes.
        /// </summary>
        protected virtual void Death()
        {
            LocationMobSpawner.Instance.DeleteMob(saveableEntity.ID);
            Destroy(gameObject);
        }
    }
}
