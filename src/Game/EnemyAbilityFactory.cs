/*
 * Turns an EnemyAbilityType into a newly created ability object on every call, so enemies never
 * share ability instances.
 */
namespace Game
{
    public sealed class EnemyAbilityFactory : IEnemyAbilityFactory
    {
        public IEnemyAbility Create(EnemyAbilityType type)
        {
            switch (type)
            {
                case EnemyAbilityType.MiddleAttack:
                    return new MiddleAttackAbility();

                case EnemyAbilityType.MeleeAttack:
                    return new MeleeAttackAbility();

                case EnemyAbilityType.FlyAttack:
                    return new FlyAttackAbility();

                case EnemyAbilityType.TankAttack:
                    return new TankAttackAbility();

                case EnemyAbilityType.FastAttack:
                    return new FastAttackAbility();
            }

            // Any type not listed above, including unrecognized enum values, gets a melee ability,
            // so Create never returns null.
            return new MeleeAttackAbility();
        }
    }
}
