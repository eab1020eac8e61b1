/*
 * Movement-only ability for the contact-biting enemy. It wanders between randomly chosen patrol
 * points without picking the same point twice in a row, and its Attack does nothing because bites
 * come from the facade's trigger. The patrol index persists between calls, so GetMoveDirection
 * both reads and advances it.
 */
using UnityEngine;

namespace Game
{
    public sealed class FastAttackAbility : IEnemyAbility, IPatrolPathAbility
    {
        public EnemyAbilityType Type => EnemyAbilityType.FastAttack;
        private const float ReachDistance = 0.15f;

        private Vector2[] _patrolPoints;
        private int _currentPointIndex;

        public void SetPatrolPoints(Vector2[] patrolPoints, Vector2 startPosition)
        {
            _patrolPoints = patrolPoints;
            if (_patrolPoints == null || _patrolPoints.Length == 0)
            {
                // -1 means there is no path, and GetMoveDirection then returns zero.
                _currentPointIndex = -1;
                return;
            }

            _currentPointIndex = GetRandomPointIndex(-1);
        }

        public Vector2 GetMoveDirection(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition)
        {
            if (_patrolPoints == null || _patrolPoints.Length == 0 || _currentPointIndex < 0)
            {
                return Vector2.zero;
            }

            Vector2 targetPoint = _patrolPoints[_currentPointIndex];
            Vector2 toPoint = targetPoint - enemyPosition;

            // Within 0.15 units of the current point, a new point is chosen and the direction
            // recomputed in the same call, so the enemy does not stall for a frame.
            if (toPoint.sqrMagnitude <= ReachDistance * ReachDistance)
            {
                _currentPointIndex = GetRandomPointIndex(_currentPointIndex);
                targetPoint = _patrolPoints[_currentPointIndex];
                toPoint = targetPoint - enemyPosition;
            }

            // Prevents normalizing a zero vector when the new point sits exactly on the enemy.
            if (toPoint.sqrMagnitude <= Mathf.Epsilon)
            {
                return Vector2.zero;
            }

            return toPoint.normalized;
        }
        public void Attack(IEnemy enemy, Vector2 enemyPosition, Vector2 targetPosition) {}

        private int GetRandomPointIndex(int currentIndex)
        {
            if (_patrolPoints == null || _patrolPoints.Length == 0)
            {
                return -1;
            }

            if (_patrolPoints.Length == 1)
            {
                return 0;
            }

            int nextIndex;
            // Draws again until the index differs from the current one, so with two points the
            // enemy always alternates; a current index of -1 accepts any result.
            do
            {
                nextIndex = Random.Range(0, _patrolPoints.Length);
            }
            while (nextIndex == currentIndex);

            return nextIndex;
        }
    }
}
