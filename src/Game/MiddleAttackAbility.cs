/*
 * Ranged ability that keeps the enemy near AttackRange from the target and fires one fast,
 * straight physical projectile per attack through the enemy's attack event.
 */
using UnityEngine;

namespace Game
{
    public sealed class MiddleAttackAbility : IEnemyAbility
    {
        public EnemyAbilityType Type => EnemyAbilityType.MiddleAttack;
        private const float DistanceTolerance = 0.25f;

        public Vector2 GetMoveDirection(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            Vector2 delta = targetPosition - enemyPosition;
            float distance = delta.magnitude;
            if (distance <= Mathf.Epsilon)
            {
                return Vector2.zero;
            }

            // Within AttackRange ± 0.25 the enemy holds still. With a range of 5, beyond 5.25 it
            // approaches at full speed, and under 4.75 it backs off at half speed because the
            // reversed direction is scaled to length 0.5.
            if (distance > enemy.AttackRange + DistanceTolerance)
            {
                return delta.normalized;
            }

            if (distance < enemy.AttackRange - DistanceTolerance)
            {
                return -delta.normalized * 0.5f;
            }

            return Vector2.zero;
        }

        public void Attack(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            Vector2 delta = targetPosition - enemyPosition;
            // No shot when the positions coincide, since there would be no direction to fire in.
            if (delta.sqrMagnitude <= Mathf.Epsilon)
            {
                return;
            }

            Vector2 direction = delta.normalized;
            var effectData = new StatusEffectData(StatusEffectType.Physical, 0f, 0f, 0f, 0f, DamageType.Physical);
            // The projectile's damage and range come from the enemy, so each config's values carry
            // into every shot.
            var launchData = new ProjectileLaunchData(
                origin: enemyPosition,
                direction: direction,
                speed: 10f,
                damage: enemy.Damage,
                lifetime: 1f,
                damageType: DamageType.Physical,
                range: enemy.AttackRange,
                targetTag: "Enemy",
                effectData: effectData
            );

            enemy.RaiseAttack(launchData);
        }
    }
}
