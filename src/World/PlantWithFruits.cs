/*
 * Grows a plant through a list of states, each with its own sprite, display name, loot and number
 * of seconds until the next state, and lets the player harvest the loot of the current state.
 * Update starts a coroutine that counts timeLeft down once per real second and then advances the
 * state. The isNewState flag keeps only one such coroutine running. Growth stops at the last
 * state. The state index and the remaining seconds are saved, so growth resumes where it left off.
 * Harvesting spawns world items and destroys the plant.
 */
using PlayerSystems;
using SaveLoadEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CuriousAttributes;


namespace World
{
    /// <summary>
    /// Игровой объект с фруктами и цветом, которые начинают расти и цвести со временем, а в последнем этапе формируют плоды
    /// </summary>
    public class PlantWithFruits : MonoBehaviour, ISaveable, IInformative, IInteractable
    {
        /// <summary>
        /// Состояние растения
        /// </summary>
        [System.Serializable]
        private class PlantState
        {
            [SerializeField]
            private Sprite stateSprite;
            [SerializeField]
            [Min(0)]
            private int nextStateDeltaTime;
            [SerializeField]
            private string stateDisplayedName;
            [SerializeField]
            private LootItem[] loot;

            /// <summary>
            /// Спрайт состояния
            /// </summary>
            public Sprite StateSprite
            {
                get
                {
                    return stateSprite;
                }
            }

            /// <summary>
            /// Время в секундах для перехода на новое состояние
            /// </summary>
            public int NextStateDeltaTime
            {
                get
                {
                    return nextStateDeltaTime;
                }
            }

            /// <summary>
            /// Название состояния
            /// </summary>
            public string StateDisplayName
            {
                get
                {
                    return stateDisplayedName;
                }
            }

            /// <summary>
            /// Лут при ивзлечении
            /// </summary>
            public LootItem[] LootItems
            {
                get
                {
                    return loot;
                }
            }
        }

        [SerializeField]
        private SpriteRenderer plantRenderer;
        [SerializeField]
        [Tab("States")]
        private PlantState[] states;
        [SerializeField]
        [Tab("Loot")]
        [Prefab]
        private GameObject worldItem;
        [SerializeField]
        [Tab("GUI")]
        private GameObject canvas;
        [SerializeField]
        [Tab("GUI")]
        private Text interactionText;

        private int state = 0;
        private int timeLeft;

        private bool isNewState;

        /// <summary>
        /// Состояние растения
        /// </summary>
        private int State
        {
            get => state;
            set
            {
                // Setting State also refreshes the sprite, which is why loading and defaults
                // assign through the property.
                state = Mathf.Clamp(value, 0, states.Length);
                plantRenderer.sprite = states[Mathf.Clamp(state, 0, states.Length - 1)].StateSprite;
            }
        }
        private void Update()
        {
            // isNewState stays true while a countdown runs and is cleared when it finishes, so at
            // most one coroutine starts per cycle. At the last state it stays true and no further
            // growth starts.
            if (!isNewState)
            {
                isNewState = true;
                if (state < states.Length - 1)
                {
                    StartCoroutine(GrowingToNewState());
                }
            }
        }

        /// <summary>
        /// Переход в новое состояние
        /// </summary>
        /// <returns></returns>
        private IEnumerator GrowingToNewState()
        {
            while (timeLeft > 0)
            {
                // WaitForSecondsRealtime ignores Time.timeScale, so growth continues while the
                // game is paused or slowed.
                yield return new WaitForSecondsRealtime(1);
                timeLeft--;
            }
            State = state + 1;
            // Each state's NextStateDeltaTime is how long the plant stays in that state: with
            // delays of 30 and 60, state 0 lasts 30 seconds and state 1 lasts 60.
            timeLeft = states[state].NextStateDeltaTime;
            isNewState = false;
        }

        public string Name
        {
            get
            {
                // Reports the current state's display name. MaxHealth and CurrentHealth below
                // always return 0.
                return states[state].StateDisplayName;
            }
        }

        public float MaxHealth
        {
            get
            {
                return 0;
            }
        }

        public float CurrentHealth
        {
            get
            {
                return 0;
            }
        }

        public string GetUniqueID()
        {
            return "plantwithfruits";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("state", state);
            data.Add("timeleft", timeLeft);
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            state = (int)dataContainer.GetData("state", 0);
            // Missing keys fall back to state 0 and the first state's full delay. Assigning State
            // afterwards applies the sprite for the loaded index.
            timeLeft = (int)dataContainer.GetData("timeleft", states[0].NextStateDeltaTime);
            State = state;
        }

        public void SetupDefaultData()
        {
            State = 0;
            timeLeft = states[0].NextStateDeltaTime;
        }

        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            canvas.SetActive(true);
            interactionText.text = $"|{InteractionKey}| - collect";
        }

        public void OnInteractionKeyHold()
        {
            // Spawns one world item per loot entry of the current state at the plant's position,
            // each with an amount from MinAmount to MaxAmount inclusive.
            for (int i = 0; i < states[state].LootItems.Length; i++)
            {
                GameObject newitem = Instantiate(worldItem);
                newitem.transform.position = transform.position;
                WorldItem newWorldItem = newitem.GetComponent<WorldItem>();
                newWorldItem.Amount = UnityEngine.Random.Range(states[state].LootItems[i].MinAmount, states[state].LootItems[i].MaxAmount + 1);
                newWorldItem.Item = InventoryEngine.Item.Create(states[state].LootItems[i].Thing);
            }
            // The whole plant object is removed after harvesting, so each plant can be harvested
            // once.
            Destroy(transform.gameObject);
            Destroy(this);
        }

        public void HideInteractionInfo()
        {
            canvas.SetActive(false);
        }
    }
}
