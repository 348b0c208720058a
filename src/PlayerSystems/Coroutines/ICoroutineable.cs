/*
 * Contract for objects that can be resumed through a single Continue call.
 */
namespace PlayerSystems.Coroutines
{
    public interface ICoroutineable
    {
        void Continue();
    }
}
