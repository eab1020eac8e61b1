/*
 * Names six abilities: attack speed, projectile variants, move speed and a one-time shield.
 */
namespace Game
{
    public enum AbilityType
    {
        AttackSpeedBoost,
        DoubleShotSlowReload,
        OrbitingProjectile,
        LargeProjectile,
        MoveSpeedBoost,
        OneTimeShield
    }
}
