/*
 * Exposes a name plus maximum and current health values.
 */
namespace PlayerSystems
{
    public interface IInformative
    {
        string Name { get; }
        float MaxHealth { get; }
        float CurrentHealth { get; }
    }
}
