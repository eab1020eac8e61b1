/*
 * Shared data for one enemy's state objects: the model, both views, the ability, the state
 * machine, and the timers the states read and write. The state slots have setters because each
 * state needs this context in its constructor, so EnemyFacade fills the slots after building the
 * states. Positions and distance are recomputed from the views on every read.
 */
using UnityEngine;

namespace Game
{
    public sealed class EnemyContext
    {
        public Enemy Enemy { get; }
        public EnemyView View { get; }
        public ICatView CatView { get; }
        public IEnemyAbility Ability { get; }
        public EnemyStateMachine StateMachine { get; }
        public IEnemyState PatrolState { get; set; }
        public IEnemyState ChaseState { get; set; }
        public IEnemyState RetreatState { get; set; }
        public IEnemyState AttackState { get; set; }
        public IEnemyState HurtState { get; set; }
        public IEnemyState DeadState { get; set; }
        /// <summary>
        /// Time.time after which the ability may attack again; written only by EnemyAttackState.
        /// </summary>
        public float NextAttackTime;
        /// <summary>
        /// Time.time at which the hurt freeze ends, set when the hurt state is entered.
        /// </summary>
        public float HurtUntilTime;

        public EnemyContext(Enemy enemy, EnemyView view, ICatView catView, IEnemyAbility ability, EnemyStateMachine stateMachine)
        {
            Enemy = enemy;
            View = view;
            CatView = catView;
            Ability = ability;
            StateMachine = stateMachine;
        }

        public Vector2 EnemyPosition
        {
            get
            {
                return View.Position;
            }
        }

        public Vector2 TargetPosition
        {
            get
            {
                return CatView.Position;
            }
        }

        public float DistanceToTarget
        {
            get
            {
                return Vector2.Distance(EnemyPosition, TargetPosition);
            }
        }

        public float MinAttackDistance
        {
            get
            {
                // The attack band runs from 85% to 105% of AttackRange; with a range of 5 it is
                // 4.25 to 5.25 units. The gap between its edges stops the enemy from flipping
                // between states on tiny moves.
                return Enemy.AttackRange * 0.85f;
            }
        }

        public float MaxAttackDistance
        {
            get
            {
                return Enemy.AttackRange * 1.05f;
            }
        }
    }
}
