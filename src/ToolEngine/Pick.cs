using PlayerSystems;

namespace ToolEngine
{
    public class Pick : MineTool
    {
        private void Start()
        {
            mineType = MineType.Pick;
        }

        private void Update()
        {

        }
    }
}
