/*
 * Mine tool whose Awake fixes its mine type to Axe, overriding the serialized value.
 */
using PlayerSystems;

namespace ToolEngine
{
    public class Axe : MineTool
    {
        private void Awake()
        {
            mineType = MineType.Axe;
        }
    }
}
