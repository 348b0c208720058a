/*
 * Mine tool whose Awake fixes its mine type to Shovel, overriding the serialized value.
 */
using UnityEngine;
using PlayerSystems;

namespace ToolEngine
{
    public class Shovel : MineTool
    {
        private void Awake()
        {
            mineType = MineType.Shovel;
        }
    }
}
