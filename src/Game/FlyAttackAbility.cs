/*
 * Stationary ability that fires a ring of projectiles. GetMoveDirection always returns zero, and
 * each Attack raises one launch event per projectile through the enemy, which the facade turns
 * into pooled projectiles.
 */
using UnityEngine;

namespace Game
{
    public sealed class FlyAttackAbility : IEnemyAbility
    {
        public EnemyAbilityType Type => EnemyAbilityType.FlyAttack;
        private const int ProjectileCount = 6;

        public Vector2 GetMoveDirection(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            return Vector2.zero;
        }

        public void Attack(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            // Six projectiles give 60° steps, so the directions are 0°, 60°, 120° and so on around
            // the circle, starting along +x.
            float angleStep = 360f / ProjectileCount;

            for (int i = 0; i < ProjectileCount; i++)
            {
                float angleRad = angleStep * i * Mathf.Deg2Rad;
                // The cosine and sine of one angle already form a unit vector, so normalized
                // changes it only by rounding.
                Vector2 dir = new Vector2(
                    Mathf.Cos(angleRad),
                    Mathf.Sin(angleRad)
                ).normalized;

                StatusEffectData effect = new StatusEffectData(StatusEffectType.Flie, 0, 0, 0, 0,  DamageType.Flie);

                var launchData = new ProjectileLaunchData(
                    origin: enemyPosition,
                    direction: dir,
                    speed: 3.0f,
                    damage: enemy.Damage,
                    lifetime: 1f,
                    damageType: DamageType.Flie,
                    range: enemy.AttackRange,
                    targetTag: "Enemy",
                    effectData: effect
                );
                enemy.RaiseAttack(launchData);
            }
        }
    }
}
