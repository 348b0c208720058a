/*
 * Shows the player's main inventory in a row of slots beside a right-hand panel. The panel is
 * either the built-in equipment half or a panel object handed to OpenInventory, such as a workshop
 * or trader. Tab toggles the window on the Game and Inventory pages, and Esc closes it. Opening
 * freezes player input and animation transitions, and Close reverses this. OnChanged rewrites
 * every slot from the inventory and runs on inventory change, after each exchange, and on open and
 * close. While a filled slot is hovered, X throws its item out.
 */
using UnityEngine;
using PlayerSystems;
using PlayerSystems.InventorySystem;
using InventoryEngine;
using CuriousAttributes;
using MenuEngine;

namespace GameGUI.Inventory
{
    public class PlayerInventoryDisplay : MonoBehaviour
    {
        [SerializeField] private PlayerInventory playerInventory;

        [SerializeField, Tab("GUI")] private Slote[] mainslotes;
        [SerializeField, Tab("GUI")] private MenuController menuController;
        [SerializeField, Tab("GUI")] private float ItemImageSize;
        [SerializeField, Tab("GUI")] private PlayerEquipmentHalf PlayerInventoryRightHalf;
        [SerializeField, Tab("GUI")] private GameObject throwOutT;

        [SerializeField] private GameObject ParentToRightHalfs;

        [SerializeField, Tab("Player systems")] private PlayerSystemsEnvironment systemsEnvironment;
        [SerializeField, Tab("Player systems")] private PlayerAnimator playerAnimator;
        [SerializeField, Tab("Player systems")] private PCInput pcinput;
        [SerializeField, Tab("Player systems")] private ThrowOutItemSystem throwOutSystem;


        private bool isopen;
        public bool IsOpened
        {
            get => isopen;
        }
        /// <summary>
        /// Null while the window is closed; OnSlotePressed checks this to ignore clicks then.
        /// </summary>
        public RightHalfInventory rightHalf { get; private set; }

        private int hoveredSlote = -1; //при наводке курсора на слот сохраняется его ID

        private void Start()
        {
            playerInventory.inventory.AddListener(OnChanged);
            for(int i = 0; i < mainslotes.Length; i++)
            {
                // Slot events report this index, which doubles as the inventory slot index.
                mainslotes[i].ID = i; //задается уникальный ID для каждого внешнего слота
                mainslotes[i].OnPressedEvent += OnSlotePressed;
                mainslotes[i].OnMouseEnterEvent += OnSloteEntered;
                mainslotes[i].OnMouseExitEvent += OnSloteExited;
            }

            // The built-in half is initialised only here; OpenInventoryOperation calls
            // InitDisplays only for panels passed in from outside.
            PlayerInventoryRightHalf.InitDisplays();

            PCInput.Instance.Add_OnEscButtonPressed_Listener(OnEscButtonPressed);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (menuController.CurrentPage == "Game" || menuController.CurrentPage == "Inventory")
                {
                    // The flag flips before opening or closing; OpenPlayerInventory does not set
                    // it, so this toggle is what marks the window open.
                    isopen = !isopen;
                    if (isopen)
                    {
                        OpenPlayerInventory();
                    }
                    else
                    {
                        Close();
                    }
                }
            }

            //выбрасывание предмета подведенного по наводку курсора
            if(hoveredSlote != -1)
            {
                // The hovered index is checked against the inventory size because there can be
                // more visible slots than inventory slots.
                if (playerInventory.inventory.Size > hoveredSlote && playerInventory.inventory.SloteAt(hoveredSlote).IsEmpty == false)
                {
                    throwOutT.SetActive(true);
                    if (Input.GetKeyDown(KeyCode.X))
                    {
                        throwOutSystem.ThrowOut(playerInventory.inventory.SloteAt(hoveredSlote));
                    }
                }
                else
                {
                    throwOutT.SetActive(false);
                }
            }
            else
            {
                throwOutT.SetActive(false);
            }
        }

        public void DisplaySlote(Slote slote, InventoryEngine.Slote inventoryslote)
        {
            slote.DisplayedSlote = inventoryslote;
        }

        public void OpenPlayerInventory()
        {
            OpenInventoryOperation(PlayerInventoryRightHalf.gameObject);
        }

        /// <summary>
        /// Takes ownership of the passed panel: if a window is already open, the panel is destroyed
        /// instead of shown.
        /// </summary>
        public void OpenInventory(GameObject RightHalf)
        {
            if (isopen)
            {
                Destroy(RightHalf);
                return;
            }

            isopen = true;
            OpenInventoryOperation(RightHalf);
        }

        private void OpenInventoryOperation(GameObject RightHalf)
        {
            playerAnimator.IsAnimationTransitionBlocked = true; //отключается переходи анимаций

            // Panels are told apart by object name; anything with the built-in half's name is
            // treated as that half and neither reparented nor initialised.
            if (RightHalf.name == PlayerInventoryRightHalf.gameObject.name)
            {
                rightHalf = PlayerInventoryRightHalf;
            }
            else
            {
                RightHalf.transform.SetParent(ParentToRightHalfs.transform);
                RectTransform rect = RightHalf.GetComponent<RectTransform>();
                rect.offsetMax = new Vector2();
                rect.offsetMin = new Vector2(); //настройка для растяжения окна просмотра инвентаря
                rect.localScale = Vector3.one; //размер окна просмотра инвентаря
                // The panel needs a RightHalfInventory component, or rightHalf is null and the
                // next calls fail.
                rightHalf = RightHalf.GetComponent<RightHalfInventory>();
                rightHalf.InitDisplays();
            }

            rightHalf.gameObject.SetActive(true);

            rightHalf.OnOpened(systemsEnvironment);

            //отключение возможности двигаться, поворачиваться и удерживать курсор
            pcinput.FreezeInput = true;
            pcinput.HideCursor = false;
            pcinput.FreezeCursor = false;

            menuController.SetPage("Inventory");

            // Refresh so the slots reflect any change made while the window was closed.
            OnChanged();
        }

        private void OnEscButtonPressed()
        {
            if (isopen)
            {
                Close();
            }
        }

        /// <summary>
        /// Expects rightHalf to be set; the Esc path guards with isopen, and the Tab path runs only
        /// after flipping an open window to closed.
        /// </summary>
        public void Close()
        {
            rightHalf.OnClosed();
            // The built-in half is only hidden for reuse, while external panels are destroyed with
            // their displays.
            if (rightHalf.gameObject.name == PlayerInventoryRightHalf.gameObject.name)
            {
                rightHalf.gameObject.SetActive(false);
            }
            else
            {
                Destroy(rightHalf.gameObject);
            }

            rightHalf = null;
            pcinput.ReturntoDefaultInputState(); //возвращение к управлению к геймплею

            menuController.SetPage("Game");

            for (int i = 0; i < mainslotes.Length; i++)
            {
                mainslotes[i].Close();
            }

            isopen = false;
            // Clears the hover so the throw-out hint and X key stop acting on a slot of the closed
            // window.
            hoveredSlote = -1;
            OnChanged();

            playerAnimator.IsAnimationTransitionBlocked = false; //отключается блок переходов анимаций
        }

        private void OnChanged()
        {
            for(int i = 0; i < mainslotes.Length; i++)
            {
                // Slots past the inventory size are given null so they show as empty.
                if(i < playerInventory.inventory.Size)
                    DisplaySlote(mainslotes[i], playerInventory.inventory.SloteAt(i));
                else
                    DisplaySlote(mainslotes[i], null);
            }
        }

        private void OnSlotePressed(int sloteid, Slote.ClickType clickType)
        {
            // Only non-empty slots inside the inventory are handed to the open panel, which
            // decides where the items go.
            if(rightHalf != null && sloteid < playerInventory.inventory.Size)
            {
                if (playerInventory.inventory.SloteAt(sloteid).IsEmpty == false)
                {
                    rightHalf.OnSloteContentExchanging(playerInventory.inventory.SloteAt(sloteid), clickType);
                    OnChanged();
                }
            }
        }

        private void OnSloteEntered(int sloteid)
        {
            hoveredSlote = sloteid;
        }

        private void OnSloteExited(int sloteid)
        {
            // Cleared only when the slot being left is the tracked one, so an exit event from an
            // old slot after entering a new one does not wipe the new hover.
            if(sloteid == hoveredSlote)
            {
                hoveredSlote = -1;
            }
        }
    }
}
