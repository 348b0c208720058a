/*
 * Tracks which sector of the location map the player is in. A move saves the current world,
 * updates the position, saves general data and reloads the Game scene. Two static fields survive
 * the reload: isMovingToOtherSector blocks further moves until the new scene's Start clears it,
 * and transitionDirection tells SetupLoadedData where to place the player on arrival. Loaded
 * positions are clamped into the map. The position is saved under Xpos and Ypos.
 */
using Database.Locations;
using Database.World;
using SaveLoadEngine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace World
{
    /// <summary>
    /// Контроллер секторов, отвечающий за передвижение по сеткм на локации
    /// </summary>
    public class SectorController : MonoBehaviour, ISaveable
    {
        private const string X_POS_NAME = "Xpos";
        private const string Y_POS_NAME = "Ypos";
        private const int X_DEFAULT_POS = 1;
        private const int Y_DEFAULT_POS = 1;

        [SerializeField]
        private Transform playerTransform;
        [SerializeField]
        [Min(1)]
        private int SectorSideCount = 1;

        [SerializeField]
        private WorldLocationMap locationsMap;

        public int XSectorPos { get; private set; } = X_DEFAULT_POS;
        public int YSectorPos { get; private set; } = Y_DEFAULT_POS;
        /// <summary>
        /// Static, so the flag set before LoadScene is still true when the new scene's controller
        /// loads data and runs Start.
        /// </summary>
        private static bool isMovingToOtherSector;
        /// <summary>
        /// В какую сторону переходит игрок с одной локации на другую: 0 - горизонтально; 1 - вертикально  
        /// </summary>
        private static int transitionDirection = -1;

        private void Start()
        {
            Debug.Log($"Sector position   X : {XSectorPos}    Y : {YSectorPos}");
            if(isMovingToOtherSector)
            {
                // On arrival after a sector change, general data is saved once more before the
                // flag is cleared.
                SaveSystem.Get().SaveGeneralData();
            }
            isMovingToOtherSector = false;
        }

        /// <summary>
        /// Получить данные текущей локации мира
        /// </summary>
        public LocationData GetCurrentLocation()
        {
            return locationsMap.GetLocationData(XSectorPos, YSectorPos);
        }

        /// <summary>
        /// Является ли позиция Y в таблице локаций корреткной?
        /// </summary>
        /// <param name="ypos"></param>
        /// <returns></returns>
        private bool isCorrectYPos(int ypos)
        {
            // The map is indexed row first: Y picks a row of LocationRows and X an entry in that
            // row, so rows may differ in length.
            if (locationsMap.LocationRows.Length <= ypos || ypos < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Является ли позиция в таблице локаций корреткной?
        /// </summary>
        /// <param name="ypos"></param>
        /// <returns></returns>
        private bool isCorrectPos(int ypos, int xpos)
        {
            if(!isCorrectYPos(ypos))
            {
                return false;
            }

            if(locationsMap.LocationRows[ypos].Locations.Length <= xpos || xpos < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Получить название локации, по которой сгенерируются локация
        /// </summary>
        /// <returns>Название локации</returns>
        public string GetCurrentWorldName()
        {
            // The format is X_Y, so sector (2,0) gives 2_0. GotoOtherSector saves under this name
            // before changing the position, so the name refers to the sector being left.
            return $"{XSectorPos}_{YSectorPos}";
        }

        public string GetUniqueID()
        {
            return "worcon";
        }

        public Dictionary<string, object> GetData()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(X_POS_NAME, XSectorPos);
            data.Add(Y_POS_NAME, YSectorPos);
            return data;
        }

        public void SetupLoadedData(DataContainer dataContainer)
        {
            XSectorPos = (int)dataContainer.GetData(X_POS_NAME, X_DEFAULT_POS);
            YSectorPos = (int)dataContainer.GetData(Y_POS_NAME, Y_DEFAULT_POS);

            if (!isCorrectYPos(YSectorPos))
            {
                Debug.LogWarning($"Sector with loaded Y = {YSectorPos} position does not exist in the locations map data." +
                    $"Controller will set the nearest Y = {locationsMap.LocationRows.Length - 1} position");
                // An out-of-range Y, too large or negative, becomes the last row. X is then
                // checked against that row and likewise becomes its last entry: a loaded (5,9) on
                // a map of 3 rows of 4 becomes (3,2).
                YSectorPos = locationsMap.LocationRows.Length - 1;
            }
            if (!isCorrectPos(YSectorPos, XSectorPos))
            {
                Debug.LogWarning($"Sector with loaded X = {XSectorPos} position does not exist in the locations map data." +
                    $"Controller will set the nearest X = {locationsMap.LocationRows[YSectorPos].Locations.Length - 1} position");
                XSectorPos = locationsMap.LocationRows[YSectorPos].Locations.Length - 1;
            }

            if (isMovingToOtherSector)
            {
                if (transitionDirection == 0)
                {
                    // Multiplying by -0.99 mirrors the player to just inside the opposite edge:
                    // leaving on the right at x = 10 arrives at x = -9.9.
                    playerTransform.position = new Vector2(playerTransform.position.x * -0.99f, playerTransform.position.y);
                }
                else if (transitionDirection == 1)
                {
                    playerTransform.position = new Vector2(playerTransform.position.x, playerTransform.position.y * -0.99f);
                }
                else if (transitionDirection == -1)
                {
                    // Direction -1, set by RespawnPlayer, puts the player at the origin instead.
                    playerTransform.position = Vector2.zero;
                }
            }
        }

        public void SetupDefaultData()
        {
            XSectorPos = X_DEFAULT_POS;
            YSectorPos = Y_DEFAULT_POS;
            isMovingToOtherSector = false;
        }


        /// <summary>
        /// Направиться на другую локацию
        /// </summary>
        /// <param name="newXpos">Новая позиция сектора X</param>
        /// <param name="newYpos">Новая позиция сектора Y</param>
        public void GotoOtherSector(int newXpos, int newYpos)
        {
            // Moves are ignored while one is pending or when the target is off the map, so a
            // border at the map's edge does nothing.
            if(!isMovingToOtherSector && isCorrectPos(newYpos, newXpos))
            {
                isMovingToOtherSector = true;
                if(newXpos != XSectorPos)
                {
                    transitionDirection = 0;
                }
                else if(newYpos != YSectorPos)
                {
                    transitionDirection = 1;
                }

                // Order matters here. The world is saved under the old sector's name before the
                // position changes, and the new position is saved with general data before the
                // scene reloads.
                SaveSystem.Get().SaveWorld(GetCurrentWorldName());

                XSectorPos = newXpos;
                YSectorPos = newYpos;

                SaveSystem.Get().SaveGeneralData();
                SceneManager.LoadScene("Game");
            }
        }

        /// <summary>
        /// Вызвать экстренный вызов игрока на объект
        /// </summary>
        /// <param name="Xpos">Позиция объекта X</param>
        /// <param name="Ypos">Позиция объекта Y</param>
        public void RespawnPlayer(int Xpos, int Ypos)
        {
            if(!isMovingToOtherSector && isCorrectPos(Ypos, Xpos))
            {
                // Respawning into another sector reloads the scene like a border move but with
                // direction -1, which puts the player at the origin. Respawning in the current
                // sector saves and moves the player to the origin without reloading.
                if(Xpos != XSectorPos || Ypos != YSectorPos)
                {
           
                    isMovingToOtherSector = true;
                    transitionDirection = -1;

                    SaveSystem.Get().SaveWorld(GetCurrentWorldName());

                    XSectorPos = Xpos;
                    YSectorPos = Ypos;
                  
                    SaveSystem.Get().SaveGeneralData();
                    SceneManager.LoadScene("Game");
                }
                else
                {
                    transitionDirection = -1;
                    SaveSystem.Get().SaveWorld(GetCurrentWorldName());
                    SaveSystem.Get().SaveGeneralData();
                    playerTransform.position = Vector2.zero;
                }
            }
        }
    }
}
