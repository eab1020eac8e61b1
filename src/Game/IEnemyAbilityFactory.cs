/*
 * Builds an enemy ability object for a given ability type.
 */
namespace Game
{
    public interface IEnemyAbilityFactory
    {
        IEnemyAbility Create(EnemyAbilityType type);
    }
}
