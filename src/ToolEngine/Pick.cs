/*
 * Mine tool whose Awake fixes its mine type to Pick, overriding the serialized value.
 */
using PlayerSystems;

namespace ToolEngine
{
    public class Pick : MineTool
    {
        private void Awake()
        {
            mineType = MineType.Pick;
        }
    }
}
