/*
 * Single callback, OnDeath, for objects notified of a death.
 */
namespace ThingEngine
{
    public interface IDeathListener
    {
        void OnDeath();
    }
}
