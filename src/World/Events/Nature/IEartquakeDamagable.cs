/*
 * Contract for objects that take earthquake damage as a float amount.
 */
namespace World.Events.Nature
{
    public interface IEartquakeDamagable
    {
        void AddEartquakeDamage(float damage);
    }
}
