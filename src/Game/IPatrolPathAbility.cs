/*
 * Gives an ability a set of patrol points and a starting position.
 */
using UnityEngine;

namespace Game
{
    public interface IPatrolPathAbility
    {
        void SetPatrolPoints(UnityEngine.Vector2[] patrolPoints, Vector2 startPosition);
    }
}
