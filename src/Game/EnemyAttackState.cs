/*
 * Runs an enemy's attack phase and shares one EnemyContext with the chase, retreat, hurt and dead
 * states. Each Tick first checks whether to hand off: to the dead state if the enemy is dead, to
 * chase if it is a FastAttack type, or, for every type but FlyAttack, to chase or retreat if it is
 * outside the band between MinAttackDistance and MaxAttackDistance. Otherwise it fires the ability
 * once NextAttackTime has passed, then moves that time forward according to the attack rate.
 */
using UnityEngine;

namespace Game
{
    public sealed class EnemyAttackState : IEnemyState
    {
        private readonly EnemyContext _context;
        /// <summary>
        /// Seconds a FlyAttack enemy waits after entering this state before its first volley.
        /// </summary>
        private const float FlyAttackInitialDelay = 1f;

        public EnemyAttackState(EnemyContext context)
        {
            _context = context;
        }

        public void Enter()
        {
            // Only FlyAttack gets an entry delay. Other types keep whatever NextAttackTime the
            // context already holds, so they can fire on the first Tick if that time has passed.
            if (_context.Enemy.Ability == EnemyAbilityType.FlyAttack)
            {
                _context.NextAttackTime = Time.time + FlyAttackInitialDelay;
            }
        }

        public void Exit() { }

        public void Tick()
        {
            if (!_context.Enemy.IsAlive)
            {
                _context.StateMachine.SetState(_context.DeadState);
                return;
            }

            if (_context.Enemy.Ability == EnemyAbilityType.FastAttack)
            {
                _context.StateMachine.SetState(_context.ChaseState);
                return;
            }

            // FlyAttack skips the distance band entirely, so it keeps attacking from wherever it
            // is.
            if (_context.Enemy.Ability != EnemyAbilityType.FlyAttack)
            {
                float distanceToTarget = _context.DistanceToTarget;
                if (distanceToTarget > _context.MaxAttackDistance)
                {
                    _context.StateMachine.SetState(_context.ChaseState);
                    return;
                }

                if (distanceToTarget < _context.MinAttackDistance)
                {
                    _context.StateMachine.SetState(_context.RetreatState);
                    return;
                }
            }

            // A rate of zero or below means the enemy never attacks, and this check also keeps the
            // division below from running on zero.
            if (_context.Enemy.AttackRate <= 0.0f)
            {
                return;
            }

            if (Time.time < _context.NextAttackTime)
            {
                return;
            }

            _context.Ability.Attack(_context.Enemy, _context.EnemyPosition, _context.TargetPosition);
            // Attacks are spaced 1/AttackRate seconds apart; a rate of 2 schedules the next one
            // 0.5 s later.
            _context.NextAttackTime = Time.time + (1.0f / _context.Enemy.AttackRate);
        }
    }
}
