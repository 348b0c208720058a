/*
 * Turns a trigger on the map edge into a sector change. When an object tagged Player enters, the
 * configured side picks the neighbouring sector one step away and asks the SectorController to go
 * there.
 */
using UnityEngine;

namespace World
{
    /// <summary>
    /// Пограничная зона на местности 
    /// </summary>
    public class BorderZone : MonoBehaviour
    {
        public enum SideEnum
        {
            Up = 0,
            Down = 1,
            Left = 2,
            Right = 3,
        }

        [SerializeField]
        private SectorController sectorController;
        [SerializeField]
        private SideEnum side;

        public SideEnum Side
        {
            get
            {
                return side;
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.gameObject.tag == "Player")
            {
                // Up lowers Y and Down raises Y, so sector rows count downward: from sector (1,1)
                // an Up border asks for (1,0). The controller ignores targets outside its map, so
                // borders on the map's edge need no check here.
                switch (side)
                {
                    case SideEnum.Up:
                        sectorController.GotoOtherSector(sectorController.XSectorPos, sectorController.YSectorPos - 1);
                        break;
                    case SideEnum.Down:
                        sectorController.GotoOtherSector(sectorController.XSectorPos, sectorController.YSectorPos + 1);
                        break;
                    case SideEnum.Left:
                        sectorController.GotoOtherSector(sectorController.XSectorPos - 1, sectorController.YSectorPos);
                        break;
                    case SideEnum.Right:
                        sectorController.GotoOtherSector(sectorController.XSectorPos + 1, sectorController.YSectorPos);
                        break;
                }
            }
        }
    }
}
