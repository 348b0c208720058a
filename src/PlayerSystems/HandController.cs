/*
 * Spawns the player's current tool at the right-hand point and wires it to the systems environment
 * and vision. Listeners are told through an event when a tool appears. IsUsing forwards start and
 * stop requests to the spawned tool, and RemoveToolFromHand destroys it.
 */
using UnityEngine;
using ToolEngine;


namespace PlayerSystems
{
    public class HandController : PlayerSystem
    {
        public delegate void OnToolPutInHand();
        private event OnToolPutInHand OnToolPutInHandEvent;
        #region Settings
        [SerializeField] private Transform playerTransform;
        [SerializeField] private Transform rightHandPoint;
        [SerializeField] private Transform leftHandPoint;

        [SerializeField] private PlayerSystemsEnvironment systemsEnvironment;
        [SerializeField] private PlayerAnimator playerAnimator;
        [SerializeField] private SimpleVision vision;
        #endregion

        #region Properties
        /// <summary>
        /// Holds the Tool component of the spawned instance. PutToolInHand sets it, and
        /// RemoveToolFromHand does not clear it.
        /// </summary>
        private Tool spawnedTool;
        private bool isusing;
        #endregion

        /// <summary>
        /// Add the method, which will be called when a new tool appears in the player's hand.
        /// </summary>
        /// <param name="listener"></param>
        public void AddOnToolPutInHandListener(OnToolPutInHand listener)
        {
            OnToolPutInHandEvent += listener;
        }
        public void RemoveOnToolPutInHandListener(OnToolPutInHand listener)
        {
            OnToolPutInHandEvent -= listener;
        }


        public GameObject Player { get { return playerTransform.gameObject; } }
        /// <summary>
        /// Contains the tool which is in the player's hand. If in the player's hand no tool, it is null.
        /// </summary>
        public Tool SpawnedTool { get { return spawnedTool; } }
        /// <summary>
        /// Determinates the tool using state.
        /// </summary>
        public bool IsUsing { get { return isusing; } 
            // Writes are ignored while no tool is spawned. Otherwise the value is stored and
            // StartUsing or StopUsing is called on every write, even when the value does not
            // change.
            set { if(spawnedTool != null) {
                    isusing = value;
                    if (!isusing)
                        spawnedTool.StopUsing();
                    else
                        spawnedTool.StartUsing();
                } } }
        public Transform LeftHandPoint { get { return leftHandPoint; } }
        public Transform RightHandPoint { get { return rightHandPoint; } }



        public void PutToolInHand(GameObject prefab, ThingEngine.Tool tool)
        {
            // The instance is placed at the right-hand point but becomes its child only when the
            // tool's PutToolInHand flag is set. Otherwise it stays unparented at that position.
            GameObject newtool = Instantiate(prefab);
            newtool.transform.position = rightHandPoint.position;
            Tool t = newtool.GetComponent<Tool>();
            // All references are assigned before the event fires, so listeners see a fully wired
            // tool.
            t.HandController = this;
            t.SystemsEnvironment = systemsEnvironment;
            t.Vision = vision;
            t.InventoryTool = tool;
            spawnedTool = t;
            if (spawnedTool.PutToolInHand)
            {
                newtool.transform.SetParent(rightHandPoint);
            }
            if (OnToolPutInHandEvent != null)
                OnToolPutInHandEvent();
        }
        public void RemoveToolFromHand()
        {
            if (spawnedTool != null)
            {
                // The using flag is cleared directly, without calling StopUsing on the tool being
                // destroyed.
                isusing = false;
                Destroy(spawnedTool.gameObject);
            }
        }
    }
}
