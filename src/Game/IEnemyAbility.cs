/*
 * A pluggable enemy behavior that picks a move direction and performs an attack, using the enemy
 * and both the enemy's and the target's positions.
 */
using UnityEngine;

namespace Game
{
    public interface IEnemyAbility
    {
        EnemyAbilityType Type { get; }

        Vector2 GetMoveDirection(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition);

        void Attack(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition);
    }
}
