/*
 * Builds a tile map of the world locations once at Start. It also moves a player marker over the
 * tile of the current sector each frame. M switches between the Game and Map pages.
 */
using UnityEngine;
using CuriousAttributes;
using Database.World;
using World;
using MenuEngine;
using UnityEngine.UI;

namespace GameGUI.Map
{
    public class MapDisplay : MonoBehaviour
    {
        [SerializeField] private WorldLocationMap worldMap;
        [SerializeField] private WorldSizeData sizeData;
        [SerializeField] private SectorController sectorController;
        [SerializeField] private MenuController menuController;
        [SerializeField, Prefab] private GameObject tile;
        [SerializeField] private RectTransform mapStartPoint;
        [SerializeField] private Vector2 tileSize;
        [SerializeField] private Transform player;
        [SerializeField] private RectTransform playerLabel;

        /// <summary>
        /// Offset from the map origin to the bottom-left corner of the current sector's tile, since
        /// rows are laid out downward.
        /// </summary>
        private Vector3 objectsOffset;

        private void Start()
        {
            GenerateMap();
            // With 100 by 100 tiles and sector (2, 1), the offset is (200, -200).
            objectsOffset = new Vector3(sectorController.XSectorPos * tileSize.x,
                (sectorController.YSectorPos + 1) * -(tileSize.y), 0f);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                if (menuController.CurrentPage == "Game")
                    menuController.SetPage("Map");
                else if (menuController.CurrentPage == "Map")
                    menuController.SetPage("Game");
            }

            // Maps a world position from -Size/2 to Size/2 onto 0 to 1 across the tile. In the
            // example above with Size 400, a player at (0, 0) gets factors of 0.5 and lands at
            // (250, -150), the centre of tile (2, 1).
            float xPosFactor = (player.position.x + sizeData.Size / 2f) / sizeData.Size;
            float yPosFactor = (player.position.y + sizeData.Size / 2f) / sizeData.Size;

            playerLabel.position = mapStartPoint.position + objectsOffset + new Vector3(xPosFactor * tileSize.x, yPosFactor * tileSize.y); //меняет положение в зависимости от положение игрока
        }

        private void GenerateMap()
        {
            // Half a tile right and down, so each tile is placed by its centre and row 0 starts
            // just below the origin.
            Vector3 tileOffset = new Vector3(tileSize.x / 2f, tileSize.y / -2f, 0f);

            for (int y = 0; y < worldMap.LocationRows.Length; y++)
            {
                for (int x = 0; x < worldMap.LocationRows[y].Locations.Length; x++)
                {
                    GameObject _tile = Instantiate(tile);
                    RectTransform rectTransform = _tile.GetComponent<RectTransform>();

                    rectTransform.position = mapStartPoint.position + new Vector3(x * tileSize.x, -y * tileSize.y) + tileOffset;
                    // Parenting after positioning keeps the world position already set, because
                    // SetParent keeps world position by default.
                    rectTransform.SetParent(mapStartPoint); //установка в качестве материнского объекта mapStartPoint

                    _tile.GetComponent<Image>().sprite = worldMap.LocationRows[y].Locations[x].MapTile;
                }
            }
        }
    }
}
