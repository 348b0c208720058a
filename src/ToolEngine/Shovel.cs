using UnityEngine;
using PlayerSystems;

namespace ToolEngine
{
    public class Shovel : MineTool
    {
        private void Start()
        {
            mineType = MineType.Shovel;
        }

        private void Update()
        {

        }
    }
}
