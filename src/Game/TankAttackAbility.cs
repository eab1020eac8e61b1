/*
 * Uses the same spacing logic as the middle ability, staying within 0.25 units of AttackRange.
 * Each attack instead fires a slower poison projectile that lives 1.5 s and carries a poison
 * status effect.
 */
using UnityEngine;

namespace Game
{
    public sealed class TankAttackAbility : IEnemyAbility
    {
        public EnemyAbilityType Type => EnemyAbilityType.TankAttack;
        private const float DistanceTolerance = 0.25f;

        public Vector2 GetMoveDirection(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            Vector2 delta = targetPosition - enemyPosition;
            float distance = delta.magnitude;
            if (distance <= Mathf.Epsilon)
            {
                return Vector2.zero;
            }

            if (distance > enemy.AttackRange + DistanceTolerance)
            {
                return delta.normalized;
            }

            if (distance < enemy.AttackRange - DistanceTolerance)
            {
                // The retreat vector has length 0.5; with a range of 4 and the target 3 units
                // away, the enemy moves away from it at half speed.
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
            var effectData = new StatusEffectData(StatusEffectType.Poison, 2, 0.5f, 0.65f, 0.65f,  DamageType.Poison);
            var launchData = new ProjectileLaunchData(
                origin: enemyPosition,
                direction: direction,
                speed: 9,
                damage: enemy.Damage,
                lifetime: 1.5f,
                damageType: DamageType.Poison,
                range: enemy.AttackRange,
                targetTag: "Enemy",
                effectData: effectData
            );

            enemy.RaiseAttack(launchData);
        }
    }
}
