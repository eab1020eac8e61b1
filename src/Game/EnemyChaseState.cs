/*
 * Moves the enemy each Tick until it reaches the attack band, then hands over to the attack state,
 * or to retreat if it is already too close. The ability supplies the move direction, so an ability
 * with a patrol path can steer somewhere other than the target while in this state.
 */
using UnityEngine;

namespace Game
{
    public sealed class EnemyChaseState : IEnemyState
    {
        private readonly EnemyContext _context;
        public EnemyChaseState(EnemyContext context)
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
            if (distanceToTarget < _context.MinAttackDistance)
            {
                _context.StateMachine.SetState(_context.RetreatState);
                return;
            }

            // Uses <= so a distance exactly on MaxAttackDistance attacks rather than chases,
            // matching the attack state's strict > test for leaving.
            if (distanceToTarget <= _context.MaxAttackDistance)
            {
                _context.StateMachine.SetState(_context.AttackState);
                return;
            }

            Vector2 moveDirection = _context.Ability.GetMoveDirection(_context.Enemy, _context.EnemyPosition, _context.TargetPosition);
            _context.View.Move(moveDirection, _context.Enemy.MoveSpeed, Time.deltaTime);
        }
    }
}
