/*
 * Gives a world object its own inventory that the player can open, and relays inventory changes to
 * subscribers such as DeadBody. The inventory is created only when the save system calls
 * SetupLoadedData or SetupDefaultData, so Inventory is null until then. While the player is near,
 * ShowInteractionInfo stores the player's transform and systems, Update keeps the prompt canvas
 * turned with the player, and holding the key opens an inventory window bound to this inventory.
 * Defaults roll each loot entry against its chance.
 */
using GameGUI.Inventory;
using InventoryEngine;
using PlayerSystems;
using SaveLoadEngine;
using System.Collections.Generic;
using ThingEngine;
using UnityEngine;
using UnityEngine.UI;

namespace World
{
    /// <summary>
    /// Объект, содержащий инвентарь
    /// </summary>
    [AddComponentMenu("World/Loot object")]
    public class LootObject : MonoBehaviour, IInteractable, ISaveable
    {
        /// <summary>
        /// Делегат события об изменении инивертаря в объекте
        /// </summary>
        public delegate void OnInventoryChangedDelegate();

        /// <summary>
        /// Событие об изменении инивертаря в объекте
        /// </summary>
        private event OnInventoryChangedDelegate OnInventoryChangedEvent;

        [SerializeField]
        private Transform CanvasObject;
        [SerializeField]
        private Text InteractionInfoT;
        [SerializeField]
        private GameObject SimpleInventoryRightHalfPrefab;

        [SerializeField]
        [Min(1)]
        private int InventorySize = 10;
        [SerializeField]
        private LootItem[] lootItems;


        private Inventory<ThingProperty> inventory;
        private Transform playerTransform;
        private PlayerSystemsEnvironment systemsEnvironment;

        /// <summary>
        /// Добавить слушателя в событие OnInventoryChangedEvent
        /// </summary>
        /// <param name="listener"></param>
        public void AddListener(OnInventoryChangedDelegate listener)
        {
            // A listener that subscribes after the inventory exists is called once immediately, so
            // late subscribers see the current contents. Earlier subscribers get their first call
            // when loading or defaults finish.
            OnInventoryChangedEvent += listener;
            if (inventory != null)
            {
                listener.Invoke();
            }
        }

        /// <summary>
        /// Вызвать событие OnInventoryChangedEvent
        /// </summary>
        private void InvokeOnInventoryChangedEvent()
        {
            OnInventoryChangedEvent?.Invoke();
        }

        /// <summary>
        /// Инвентарь
        /// </summary>
        public Inventory<ThingProperty> Inventory
        {
            get
            {
                return inventory;
            }
        }

        private void Start()
        {
            HideInteractionInfo();
        }

        private void Update()
        {
            if (playerTransform != null)
            {
                // Copies only the player's Z rotation so the prompt turns with the player.
                // playerTransform stays set after HideInteractionInfo, so the rotation keeps
                // updating.
                CanvasObject.rotation = Quaternion.Euler(0f, 0f, playerTransform.rotation.eulerAngles.z);
            }
        }

        /// <summary>
        /// Отобразить информацию об открытии объекта для игрока
        /// </summary>
        /// <param name="InteractionKey">Кнопка активации</param>
        /// <param name="playertransform">Трансформ игрока</param>
        /// <param name="playerSystemsEnvironment">Окружение игровых систем игрока</param>
        public void ShowInteractionInfo(string InteractionKey, Transform playertransform, PlayerSystemsEnvironment playerSystemsEnvironment)
        {
            CanvasObject.gameObject.SetActive(true);
            InteractionInfoT.text = $"[{InteractionKey}] - open";
            playerTransform = playertransform;
            systemsEnvironment = playerSystemsEnvironment;
        }
        /// <summary>
        /// Логическое действие при нажатии клавиши активации объекта
        /// </summary>
        public void OnInteractionKeyHold()
        {
            // Relies on ShowInteractionInfo having run first, because systemsEnvironment is set
            // only there.
            GameObject newInventoryObject = Instantiate(SimpleInventoryRightHalfPrefab);
            newInventoryObject.GetComponent<SimpleInventoryHalf>().Inventory = inventory;
            systemsEnvironment.GetSystem<GUIDisplays>().InventoryDisplay.OpenInventory(newInventoryObject);
        }

        /// <summary>
        /// Скрыть информацию об открытии объекта для игрока
        /// </summary>
        public void HideInteractionInfo()
        {
            CanvasObject.gameObject.SetActive(false);
        }

        /// <summary>
        /// Создать инвентарь и слушателя, если он отсутствует
        /// </summary>
        private void CreateInventory()
        {
            if (inventory == null)
            {
                inventory = new Inventory<ThingProperty>(InventorySize);
                // Connects the inventory's own change listener to OnInventoryChanged, which
                // forwards to this object's event.
                inventory.AddListener(OnInventoryChanged);
            }
        }


        /// <summary>
        /// Вызов события об изменении инвентаря в объекте
        /// </summary>
        private void OnInventoryChanged()
        {
            InvokeOnInventoryChangedEvent();
        }

        public string GetUniqueID()
        {
            return "lootobject";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("inv", inventory.GetSerializedData());
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            CreateInventory();
            // Reads the inv key written by GetData, with null as the fallback. The event is then
            // raised explicitly so subscribers re-check the restored contents.
            inventory.SetSerializedData(dataContainer.GetData("inv", null));
            InvokeOnInventoryChangedEvent();
        }

        public void SetupDefaultData()
        {
            CreateInventory();

            for (int i = 0; i < lootItems.Length; i++)
            {
                // Random.Range(1, 101) yields 1 to 100, so a chance of 30 passes on rolls 1
                // through 30.
                if (Random.Range(1, 101)  <= lootItems[i].Chance)
                {
                    Item newItem = Item.Create(lootItems[i].Thing);
                    if(newItem == null)
                    {
                        Debug.LogWarning($"The thing field of loot object '{gameObject.name}' is null!");
                        continue;
                    }
                    // Non-static items get a random strength from 35 to 80 inclusive, since the
                    // int overload excludes 81.
                    if(!newItem.MainProperty.IsStatic)
                    {
                        newItem.MainProperty.Strength = Random.Range(35, 81);
                    }
                    // The amount is drawn from MinAmount to MaxAmount inclusive. The event raised
                    // after the loop makes subscribers run even when no entry passed its roll.
                    inventory.Add(newItem, Random.Range(lootItems[i].MinAmount, lootItems[i].MaxAmount + 1));
                }
            }
            InvokeOnInventoryChangedEvent();
        }
    }
}
