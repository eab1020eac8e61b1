/*
 * Names five enemy attack kinds: middle, melee, fly, tank and fast.
 */
namespace Game
{
    public enum EnemyAbilityType
    {
        MiddleAttack,
        MeleeAttack,
        FlyAttack,
        TankAttack,
        FastAttack
    }
}
