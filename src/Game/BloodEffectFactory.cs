/*
 * Maps a BloodType to a fixed StatusEffectData preset. Each call builds a new immutable struct,
 * and the factory keeps no state, so the single instance bound by BloodInstaller can serve every
 * caller.
 */
namespace Game
{
    public class BloodEffectFactory
    {
        /// <summary>
        /// Создает данные по статусному эффекту, привязанные к типу крови пули.
        /// </summary>
        public StatusEffectData CreateStatusEffect(BloodType bloodType)
        {
            // A lasts 2 s with 2 damage per second and no slowdown. B lasts 2 s with no damage and
            // scales move and attack speed by 0.65. AB lasts 1 s with 1 damage per second and a
            // 0.8 scale. Any value outside these three makes the switch expression throw
            // SwitchExpressionException.
            return bloodType switch
            {
                BloodType.A => new StatusEffectData(
                        type: StatusEffectType.Fire,
                        duration: 2f,
                        damagePerSecond: 2,
                        moveSpeedMultiplier: 1f,
                        attackSpeedMultiplier: 1f,
                        periodicDamageType: DamageType.Fire),

                BloodType.B => new StatusEffectData(
                        type: StatusEffectType.Ice,
                        duration: 2f,
                        damagePerSecond: 0f,
                        moveSpeedMultiplier: 0.65f,
                        attackSpeedMultiplier: 0.65f,
                        periodicDamageType: DamageType.Ice),

                BloodType.AB => new StatusEffectData(
                        type: StatusEffectType.Water,
                        duration: 1f,
                        damagePerSecond: 1,
                        moveSpeedMultiplier: 0.8f,
                        attackSpeedMultiplier: 0.8f,
                        periodicDamageType: DamageType.Water),
            };
        }
    }
}
