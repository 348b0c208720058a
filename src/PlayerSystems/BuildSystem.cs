/*
 * Lets the player place a building from a recipe. StartBuild creates two preview layouts, one for
 * facing up or down and one for facing right or left, and sets CurrentRecipe. While CurrentRecipe
 * is set, Update shows only the layout for the player's facing and moves it either to a fixed
 * build point or onto a grid. On Q, it checks that the active layout CanBeBuilt and that
 * playerCraft can afford the recipe, then spends the resources and spawns the matching prefab.
 * Esc, a finished build or too few resources all end through DestroyBuildingProcess.
 */
using PlayerSystems.Crafting;
using BuildingsEngine;
using GameGUI;
using UnityEngine;

namespace PlayerSystems
{
    using Recipes;

    public class BuildSystem : PlayerSystem
    {
        [SerializeField] 
        private Transform playerTransform;

        [SerializeField] 
        private Transform upBuildPoint;
        [SerializeField] 
        private Transform downBuildPoint;
        [SerializeField] 
        private Transform rightBuildPoint;
        [SerializeField] 
        private Transform leftBuildPoint;
        [SerializeField] 
        private PlayerAnimator playerAnimator;
        [SerializeField]
        private PlayerCraft playerCraft;
        [SerializeField]
        private MessageDisplay messageDisplay;
        /// <summary>
        /// Grid cell sizes used by PutLayoutByGrid and DrawGrid, in world units.
        /// </summary>
        [SerializeField] 
        [Min(0)]
        private float XCellSize;
        [SerializeField]
        [Min(0)]
        private float YCellSize;
        

        

        


       /// <summary>
       /// Preview instances created together by StartBuild and destroyed together by
       /// DestroyBuildingProcess; at most one of them is active at a time.
       /// </summary>
       private Transform BuildingUpDownLayoutModeltransform;
       private Transform BuildingRightLeftLayoutModeltransform;


        /// <summary>
        /// Non-null only while a placement is in progress; Update does nothing while it is null.
        /// </summary>
        private BuildingRecipe CurrentRecipe;

        private void Start()
        {
            PCInput.Instance.Add_OnEscButtonPressed_Listener(OnEscButtonPressed);
        }

        private void Update()
        {
            if (CurrentRecipe != null)
            {
                // The four directions split between the two layouts, so exactly one layout is
                // active each frame.
                BuildingRightLeftLayoutModeltransform.gameObject.SetActive(
                    playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Right ||
                    playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Left);
                BuildingUpDownLayoutModeltransform.gameObject.SetActive(
                    playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Up ||
                    playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Down);
                if (CurrentRecipe.UseGridWhilePutting)
                {
                    PutLayoutByGrid();
                }
                else
                {
                    PutLayoutByDefault();
                }

                
                // Q acts on whichever layout is active. If its CanBeBuilt is false, nothing
                // happens and placement goes on.
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    //Build first
                    if (BuildingUpDownLayoutModeltransform.gameObject.activeSelf)
                    {
                        if (BuildingUpDownLayoutModeltransform.gameObject.GetComponent<BuildingLayoutModel>()
                            .CanBeBuilt)
                        {
                            if (playerCraft.CanCraft(CurrentRecipe))
                            {
                                // Resources are spent first, then the prefab for the same axis is
                                // spawned where its layout stands.
                                playerCraft.CompleteBuilding(CurrentRecipe);
                                Instantiate(CurrentRecipe.UpDownPrefab).transform.position =
                                    BuildingUpDownLayoutModeltransform.position;
                                DestroyBuildingProcess();
                            }
                            else
                            {
                                // Failing the cost check cancels the whole placement, not just
                                // this key press.
                                messageDisplay.Log_NotEnoughResources();
                                DestroyBuildingProcess();
                            }
                        }
                    }
                    else
                    {
                        //Build second
                        if (BuildingRightLeftLayoutModeltransform.gameObject.GetComponent<BuildingLayoutModel>()
                            .CanBeBuilt)
                        {
                            if (playerCraft.CanCraft(CurrentRecipe))
                            {
                                playerCraft.CompleteBuilding(CurrentRecipe);
                                Instantiate(CurrentRecipe.RightLeftPrefab).transform.position =
                                    BuildingRightLeftLayoutModeltransform.position;
                                DestroyBuildingProcess();
                            }
                            else
                            {
                                messageDisplay.Log_NotEnoughResources();
                                DestroyBuildingProcess();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws ten vertical and ten horizontal debug lines, at cell indices -5 to 4, around the
        /// world origin. The index-0 lines are green and the rest red, and each lasts 10000
        /// seconds.
        /// </summary>
        private void DrawGrid()
        {
            for (int i = -5; i < 5; i++)
            {
                Color mycolor = Color.red;
                if (i == 0)
                {
                    mycolor = Color.green;
                }
                Debug.DrawLine(new Vector3(i * XCellSize, -5 * YCellSize, 0), new Vector3(i * XCellSize, 5 * YCellSize, 0),mycolor,10000);
            }

            for (int i = -5; i < 5; i++)
            {
                Color mycolor = Color.red;
                if (i == 0)
                {
                    mycolor = Color.green;
                }
                Debug.DrawLine(new Vector3(-5 * XCellSize, i * YCellSize,0), new Vector3(5 * XCellSize, i*YCellSize,0),mycolor,10000);
            }
        }
        
        /// <summary>
        /// Starts a new placement and discards any open one. Checking only the up-down transform is
        /// enough because both layouts are created and destroyed together.
        /// </summary>
        public void StartBuild(BuildingRecipe buildingRecipe)
        {
            if (BuildingUpDownLayoutModeltransform != null)
            {
                DestroyBuildingProcess();
            }
            BuildingRightLeftLayoutModeltransform= Instantiate(buildingRecipe.RightLeftLayoutPrefab).transform;
            BuildingUpDownLayoutModeltransform = Instantiate(buildingRecipe.UpDownLayoutPrefab).transform;
            CurrentRecipe = buildingRecipe;
        }

        /// <summary>
        /// Moves only the layout for the current facing axis to that side's build point; the
        /// inactive layout keeps its last position.
        /// </summary>
        private void PutLayoutByDefault()
        {
            //build first
            if (playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Up)
            {
                BuildingUpDownLayoutModeltransform.position = upBuildPoint.position;
            }
            else if (playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Down)
            {
                BuildingUpDownLayoutModeltransform.position = downBuildPoint.position;
            }
            //build second
            else if (playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Right)
            {
                BuildingRightLeftLayoutModeltransform.position = rightBuildPoint.position;
            }
            else if (playerAnimator.AnimationDirection == PlayerAnimator.Animation_Direction.Left)
            {
                BuildingRightLeftLayoutModeltransform.position = leftBuildPoint.position;
            }
        }

        /// <summary>
        /// Snaps the up-down layout to the centre of a cell on the x axis and the nearest
        /// horizontal grid line on the y axis; the right-left layout is the same with the axes
        /// swapped. C# % keeps the dividend's sign, so p - p%size truncates toward zero. With cell
        /// size 1 and the player at (2.3, 1.7), the up-down layout goes to (2.5, 2) and the
        /// right-left layout to (2, 1.5).
        /// </summary>
        private void PutLayoutByGrid()
        {
            Vector2 playerpos = playerTransform.position;
            float Y=0;
            //build first
            if (playerpos.y > 0)
            {
                // A remainder over half a cell rounds up to the next line; for example, 0.7 of 1
                // gives Y = 1.
                if (playerpos.y%YCellSize>YCellSize*0.5f)
                {
                    Y = YCellSize;
                }
                else
                {
                    Y = 0;
                }

            }
            else
            {
                // For negative y the remainder is negative, so negating it gives the distance from
                // the line, and rounding goes away from zero.
                if (-playerpos.y % YCellSize > YCellSize * 0.5f)
                {
                    Y = -YCellSize;
                }
                else
                {
                    Y = 0;
                }
            }

            // Half a cell is added toward the player's side of zero so the layout sits at the cell
            // centre; at x = -2.3 with size 1 this gives -2 - 0.5 = -2.5.
            float X = XCellSize * 0.5f;

            if (playerpos.x < 0)
            {
                X = -X;
            }

            BuildingUpDownLayoutModeltransform.position = new Vector2(playerpos.x-playerpos.x%XCellSize+X,playerpos.y-playerpos.y%YCellSize+Y);
            
            //build second
            
            X = 0;
            if (playerpos.x > 0)
            {
                if (playerpos.x % XCellSize > XCellSize * 0.5f)
                {
                    X = XCellSize;
                }
                else
                {
                    X = 0;
                }

            }
            else
            {
                if (-playerpos.x % XCellSize > XCellSize * 0.5f)
                {
                    X = -XCellSize;
                }
                else
                {
                    X = 0;
                }
            }
            Y = YCellSize * 0.5f;
            if (playerpos.y < 0)
            {
                Y = -Y;
            }
            BuildingRightLeftLayoutModeltransform.position = new Vector2(playerpos.x-playerpos.x%XCellSize+X,playerpos.y-playerpos.y%YCellSize+Y);
        }

        /// <summary>
        /// Esc cancels placement only when one is open.
        /// </summary>
        private void OnEscButtonPressed()
        {
            if (BuildingUpDownLayoutModeltransform != null)
            {
                DestroyBuildingProcess( );
            }
            
        }

        /// <summary>
        /// Both layouts must exist, as StartBuild ensures. Clearing CurrentRecipe stops Update from
        /// using them again.
        /// </summary>
        private void DestroyBuildingProcess()
        {
            CurrentRecipe = null;

            Destroy(BuildingUpDownLayoutModeltransform.gameObject);
            Destroy(BuildingRightLeftLayoutModeltransform.gameObject);
        }
    }
}
