/*
 * Reads keyboard and mouse each frame. WASD becomes a direction handed to PlayerMovement.Move, and
 * mouse-button and Escape presses and releases are raised as events that other code joins through
 * the Add_ and Remove_ methods. The last enabled instance is reachable through Instance. Start
 * saves the initial HideCursor, FreezeCursor and FreezeInput values so that
 * ReturntoDefaultInputState can put them back later.
 */
using PlayerSystems;
using UnityEngine;
using UnityEngine.UI;

public class PCInput : MonoBehaviour
{
    private static PCInput instance;
    public static PCInput Instance { get => instance; }



    [SerializeField] public bool HideCursor = true;
    [SerializeField] private PlayerMovement playerMovement;

    [HideInInspector] public bool FreezeCursor;
    [HideInInspector] public bool FreezeInput;

    private InputState defaultInputState;



    public delegate void OnPointerAction();
    private event OnPointerAction OnMainPointerPressed;
    public void Add_OnMainPointerPressed_Listener(OnPointerAction listener) { OnMainPointerPressed += listener; }
    public void Remove_OnMainPointerPressed_Listener(OnPointerAction listener) { OnMainPointerPressed -= listener; }
    private event OnPointerAction OnMainPointerReleased;
    public void Add_OnMainPointerReleased_Listener(OnPointerAction listener) { OnMainPointerReleased += listener; }
    public void Remove_OnMainPointerReleased_Listener(OnPointerAction listener) { OnMainPointerReleased -= listener; }
    private event OnPointerAction OnAltPointerPressed;
    public void Add_OnAltPointerPressed_Listener(OnPointerAction listener) { OnAltPointerPressed += listener; }
    public void Remove_OnAltPointerPressed_Listener(OnPointerAction listener) { OnAltPointerPressed -= listener; }
    private event OnPointerAction OnAltPointerReleased;
    public void Add_OnAltPointerReleased_Listener(OnPointerAction listener) { OnAltPointerReleased += listener; }
    public void Remove_OnAltPointerReleased_Listener(OnPointerAction listener) { OnAltPointerReleased -= listener; }
    private event OnPointerAction OnEscButtonPressed;
    public void Add_OnEscButtonPressed_Listener(OnPointerAction listener) { OnEscButtonPressed += listener; }
    public void Remove_OnEscPointerPressed_Listener(OnPointerAction listener) { OnEscButtonPressed -= listener; }
    private event OnPointerAction OnEscButtonReleased;
    public void Add_OnEscButtonReleased_Listener(OnPointerAction listener) { OnEscButtonReleased += listener; }
    public void Remove_OnEscPointerReleased_Listener(OnPointerAction listener) { OnEscButtonReleased -= listener; }



    private void OnEnable()
    {
        // Set on enable, so Instance returns the most recently enabled PCInput.
        instance = this;
    }

    /// <summary>
    /// The snapshot is taken here, so ReturntoDefaultInputState must not run before Start, or
    /// defaultInputState is still null.
    /// </summary>
    void Start()
    {
        defaultInputState = new InputState();
        defaultInputState.ReadAllData(this);
    }

    void Update()
    {
        // FreezeInput gates only movement; the pointer and Escape events below are still raised
        // while it is set, and Move is skipped rather than called with zero.
        if (!FreezeInput)
        {
            Vector2 dir = Vector2.zero;

            if (Input.GetKey(KeyCode.W))
            {
                dir = new Vector2(dir.x, 1);
            }


            // Checked after W, so holding W and S together leaves y at -1; likewise A below
            // overrides D.
            if (Input.GetKey(KeyCode.S))
            {
                dir = new Vector2(dir.x, -1);
            }

            if (Input.GetKey(KeyCode.D))
            {
                dir = new Vector2(1, dir.y);
            }


            if (Input.GetKey(KeyCode.A))
            {
                dir = new Vector2(-1, dir.y);
            }

            // Diagonals are scaled to about unit length: W plus D gives (1, 1), and dividing by
            // 1.414 makes it roughly (0.707, 0.707).
            if (dir.x != 0 && dir.y != 0)
                dir = new Vector2(dir.x / 1.414f, dir.y / 1.414f);

            // Called on every unfrozen frame, with Vector2.zero when no key is held.
            playerMovement.Move(dir);
        }

        // Button 0 is the main (left) pointer and 1 the alternate (right) one; each event fires
        // once, on the frame the button changes state.
        if (Input.GetMouseButtonDown(0))
        {
            OnMainPointerPressed?.Invoke();
        }

        if (Input.GetMouseButtonUp(0))
        {
            OnMainPointerReleased?.Invoke();
        }

        if (Input.GetMouseButtonDown(1))
        {
            OnAltPointerPressed?.Invoke();
        }

        if (Input.GetMouseButtonUp(1))
        {
            OnAltPointerReleased?.Invoke();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscButtonPressed?.Invoke();
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnEscButtonReleased?.Invoke();
        }
    }

    public void ReturntoDefaultInputState()
    {
        defaultInputState.SetAllData(this);
    }


    /// <summary>
    /// Holds the three flags; ReadAllData copies them from a PCInput and SetAllData writes them
    /// back.
    /// </summary>
    private class InputState
    {
        public bool HideCursor;
        public bool FreezeCursor;     
        public bool FreezeInput;

        public void SetAllData(PCInput input)
        {
            input.HideCursor = HideCursor;
            input.FreezeCursor = FreezeCursor;
            input.FreezeInput = FreezeInput;
        }

        public void ReadAllData(PCInput input)
        {
            HideCursor = input.HideCursor;
            FreezeCursor = input.FreezeCursor;
            FreezeInput = input.FreezeInput;
        }
    }
}
