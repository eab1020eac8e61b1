/*
 * Lets any object receive integer damage through one method.
 */
namespace Game.Core
{
    public interface IDamageable
    {
        void TakeDamage(int value);
    }
}
