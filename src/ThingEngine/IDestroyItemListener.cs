/*
 * Single callback, OnDestroyItem, for objects notified when an item is destroyed.
 */
namespace ThingEngine
{
    public interface IDestroyItemListener
    {
        void OnDestroyItem();
    }
}
