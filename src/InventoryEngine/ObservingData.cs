/*
 * Holds only the OnChangedDelegate type; the private constructor keeps it from being instantiated.
 */
namespace InventoryEngine
{
    public class ObservingData
    {
        public delegate void OnChangedDelegate();
        private ObservingData()
        {

        }
    }
}
