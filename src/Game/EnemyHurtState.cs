/*
 * Short stagger after taking damage. On entry it sets a 0.15 s deadline; once that passes, it
 * sends the enemy to retreat, chase or attack depending on where the target lies relative to the
 * attack band. Death still takes effect at once, even during the freeze.
 */
using UnityEngine;

namespace Game
{
    public sealed class EnemyHurtState : IEnemyState
    {
        private readonly EnemyContext _context;
        private const float HurtFreezeDurationSeconds = 0.15f;

        public EnemyHurtState(EnemyContext context)
        {
            _context = context;
        }

        public void Enter()
        {
            _context.HurtUntilTime = Time.time + HurtFreezeDurationSeconds;
        }

        public void Exit() { }

        public void Tick()
        {
            if (!_context.Enemy.IsAlive)
            {
                _context.StateMachine.SetState(_context.DeadState);
                return;
            }

            // During the freeze the enemy neither moves nor attacks, because only this state is
            // ticking.
            if (Time.time < _context.HurtUntilTime)
            {
                return;
            }

            float distanceToTarget = _context.DistanceToTarget;
            if (distanceToTarget < _context.MinAttackDistance)
            {
                _context.StateMachine.SetState(_context.RetreatState);
                return;
            }

            if (distanceToTarget > _context.MaxAttackDistance)
            {
                _context.StateMachine.SetState(_context.ChaseState);
                return;
            }

            _context.StateMachine.SetState(_context.AttackState);
        }
    }
}
