/*
 * Moves the enemy straight away from the target until it is at least MinAttackDistance away, then
 * hands over to the attack state, or to chase if the target is beyond the far edge of the band.
 * Unlike chase, this state ignores the ability and moves along the direct line away from the
 * target.
 */
using UnityEngine;

namespace Game
{
    public sealed class EnemyRetreatState : IEnemyState
    {
        private readonly EnemyContext _context;

        public EnemyRetreatState(EnemyContext context)
        {
            _context = context;
        }

        public void Enter() {}

        public void Exit() {}

        public void Tick()
        {
            if (!_context.Enemy.IsAlive)
            {
                _context.StateMachine.SetState(_context.DeadState);
                return;
            }

            float distanceToTarget = _context.DistanceToTarget;
            if (distanceToTarget > _context.MaxAttackDistance)
            {
                _context.StateMachine.SetState(_context.ChaseState);
                return;
            }

            if (distanceToTarget >= _context.MinAttackDistance)
            {
                _context.StateMachine.SetState(_context.AttackState);
                return;
            }

            // If the two positions coincide, normalized returns a zero vector and the enemy stays
            // put.
            Vector2 retreatDirection = (_context.EnemyPosition - _context.TargetPosition).normalized;
            _context.View.Move(retreatDirection, _context.Enemy.MoveSpeed, Time.deltaTime);
        }
    }
}
