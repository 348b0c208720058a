using PlayerSystems;

namespace ToolEngine
{
    public class Axe : MineTool
    {
        private void Start()
        {
            mineType = MineType.Axe;
        }
    }
}
