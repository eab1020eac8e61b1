/*
 * Walks straight at the target until within AttackRange, then stops. Attack only asks the enemy to
 * start a melee attack, and the facade applies the damage at the animation's hit frame.
 */
using UnityEngine;

namespace Game
{
    public sealed class MeleeAttackAbility : IEnemyAbility
    {
        public EnemyAbilityType Type => EnemyAbilityType.MeleeAttack;


        public Vector2 GetMoveDirection(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            Vector2 delta = targetPosition - enemyPosition;
            if (delta.magnitude <= enemy.AttackRange)
            {
                return Vector2.zero;
            }
            
            return delta.normalized;
        }

        public void Attack(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            Vector2 delta = targetPosition - enemyPosition;
            // Skipped when the enemy and the target share a position.
            if (delta.sqrMagnitude <= Mathf.Epsilon)
            {
                return;
            }

            Debug.Log("PerformMeleeAttack");
            enemy.PerformMeleeAttack();
        }
    }
}
