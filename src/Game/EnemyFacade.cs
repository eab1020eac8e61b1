/*
 * Unity component that ties one enemy's model, view, ability and state machine together and routes
 * events between them. Zenject calls Construct first; the spawner then calls Initialize, which
 * creates the model, subscribes to its events, builds the states around one shared EnemyContext
 * and picks the starting state. FixedUpdate advances the model and the state machine. Damage,
 * status effects, trigger contacts and animation hit events arrive from outside and become model
 * calls, state changes, sounds and projectile spawns. On death the component unsubscribes, may
 * drop a bonus and destroys its object.
 */
using Game.Core;
using UI.Level;
using UnityEngine;
using Zenject;

namespace Game
{
    public sealed class EnemyFacade : MonoBehaviour, IDamageable, IStatusEffectReceiver
    {
        [SerializeField] private EnemyView _view;
        [SerializeField] private BonusView _bonusViewPrefab;

        private ICatView _catView;
        private IEnemyAbilityFactory _abilityFactory;
        private Enemy _enemy;
        private IEnemyAbility _ability;
        private EnemyStateMachine _stateMachine;
        
        private EnemyContext _context;
        private IProjectilePool _projectilePool;

        private IEnemyState _chaseState;
        private IEnemyState _retreatState;
        private IEnemyState _attackState;
        private IEnemyState _hurtState;
        private IEnemyState _deadState;
        /// <summary>
        /// Target recorded when a FastAttack bite starts, held until the animation's hit frame
        /// decides whether the bite lands.
        /// </summary>
        private IDamageable _pendingMeleeTarget;
        /// <summary>
        /// Cooldown for the contact bite, kept here because the attack state never attacks for
        /// FastAttack.
        /// </summary>
        private float _nextFastAttackTime;

        private ISoundService _soundService;
        
        public Enemy Enemy => _enemy;

        /// <summary>
        /// Zenject calls this before Initialize, which depends on the ability factory stored here.
        /// </summary>
        [Inject]
        public void Construct(ICatView catView, IEnemyAbilityFactory abilityFactory, IProjectilePool projectilePool, ISoundService soundService)
        {
            _catView = catView;
            _abilityFactory = abilityFactory;
            _projectilePool = projectilePool;
            _soundService = soundService;
        }

        public void Initialize(EnemyConfig config, Vector2[] patrolPoints = null)
        {
            Debug.Log($"config: {config.Ability}, {config.DefaultSprite.name}");
            _ability = _abilityFactory.Create(config.Ability);
            _enemy = new Enemy(config);
            _enemy.OnDied += OnEnemyDied;
            _enemy.OnEffectExpired += OnEffectExpired;
            _enemy.OnAttack += OnAttack;
            _enemy.OnMeleeAttack += OnMeleeAttack;
            _view.AttackAnimationHit += OnAttackAnimationHit;
            _view.SetSprite(config.DefaultSprite);
            _view.SetAnimController(config.AnimatorController);
            _view.DisableAllEffects();

            // Patrol points are applied only to abilities that accept them, and only when at least
            // one point is given; otherwise the ability is left without a path.
            if (_ability is IPatrolPathAbility patrolPathAbility && patrolPoints != null && patrolPoints.Length > 0)
            {
                patrolPathAbility.SetPatrolPoints(patrolPoints, _view.Position);
            }

            // The context is created before the states because each state takes it in its
            // constructor; the context's state slots are then filled so the states can switch to
            // one another.
            _stateMachine = new EnemyStateMachine();
            _context = new EnemyContext(_enemy, _view, _catView, _ability, _stateMachine);
            _deadState = new EnemyDeadState();
            _attackState = new EnemyAttackState(_context);
            _retreatState = new EnemyRetreatState(_context);
            _chaseState = new EnemyChaseState(_context);
            _hurtState = new EnemyHurtState(_context);

            _context.DeadState = _deadState;
            _context.AttackState = _attackState;
            _context.RetreatState = _retreatState;
            _context.ChaseState = _chaseState;
            _context.HurtState = _hurtState;

            // FlyAttack enemies start in the attack state, which imposes their one-second delay
            // before the first volley; all other types start by chasing.
            if (_enemy.Ability == EnemyAbilityType.FlyAttack)
            {
                _stateMachine.SetState(_attackState);
                return;
            }

            _stateMachine.SetState(_chaseState);
        }

        /// <summary>
        /// Mirrors the subscriptions made in Initialize; the null checks cover an object destroyed
        /// before Initialize ran.
        /// </summary>
        private void OnDestroy()
        {
            if (_enemy != null)
            {
                _enemy.OnDied -= OnEnemyDied;
                _enemy.OnEffectExpired -= OnEffectExpired;
                _enemy.OnAttack -= OnAttack;
                _enemy.OnMeleeAttack -= OnMeleeAttack;
            }

            if (_view != null)
            {
                _view.AttackAnimationHit -= OnAttackAnimationHit;
            }
        }

        private void OnEffectExpired()
        {
            _view.DisableAllEffects();
        }

        /// <summary>
        /// Does nothing until Initialize has created the model. The model advances first, so the
        /// state's Tick reads its values after this step's update.
        /// </summary>
        private void FixedUpdate()
        {
            if (_enemy == null)
            {
                return;
            }

            _enemy.Tick(Time.fixedDeltaTime);
            _stateMachine.Tick();
        }

        /// <summary>
        /// Bite trigger for FastAttack enemies. While a Player-tagged collider stays in contact and
        /// the cooldown has passed, it records the target and starts the bite animation; damage is
        /// applied later in OnAttackAnimationHit.
        /// </summary>
        private void OnTriggerStay2D(Collider2D other)
        {
            if (_enemy == null || !_enemy.IsAlive)
            {
                return;
            }

            if (_enemy.Ability != EnemyAbilityType.FastAttack)
            {
                return;
            }

            if (Time.time < _nextFastAttackTime)
            {
                return;
            }

            if (!other.CompareTag("Player"))
            {
                return;
            }

            // Searches parent objects too, so a child collider on the player still finds the
            // damageable component.
            IDamageable damageable = other.GetComponentInParent<IDamageable>();
            if (damageable == null)
            {
                return;
            }

            _pendingMeleeTarget = damageable;
            // The cooldown is 1/AttackRate seconds; a rate of 0.5 allows one bite every 2 seconds.
            _nextFastAttackTime = Time.time + 1f / _enemy.AttackRate;
            _soundService.PlaySound(SoundType.FrogAttack, 1f);
            _view.PlayBiteAttack();
        }

        public void TakeDamage(int value)
        {
            if (_enemy == null || !_enemy.IsAlive)
            {
                return;
            }

            // The alive check comes after the damage so that a killing hit skips the hurt state.
            _enemy.TakeDamage(value);
            if (!_enemy.IsAlive)
            {
                return;
            }

            if (_enemy.Ability == EnemyAbilityType.FlyAttack)
            {
                // Fly enemies ignore hurt interrupts and stay in the attack state.
                _stateMachine.SetState(_attackState);
                return;
            }

            _stateMachine.SetState(_hurtState);
        }

        public void ApplyEffect(StatusEffectData effectData)
        {
            if (_enemy == null || !_enemy.IsAlive)
            {
                return;
            }

            _enemy.ApplyEffect(effectData);
            // Both checks are needed because ActiveEffectType is nullable; if either fails, every
            // effect visual is cleared.
            if (_enemy.HasActiveEffect && _enemy.ActiveEffectType.HasValue)
            {
                _view.ShowEffect(_enemy.ActiveEffectType.Value);
                return;
            }

            _view.DisableAllEffects();
        }

        /// <summary>
        /// Unsubscribes first, so no further model or animation events reach an object that is
        /// about to be destroyed.
        /// </summary>
        private void OnEnemyDied(Enemy enemy)
        {
            if (_enemy != null)
            {
                _enemy.OnDied -= OnEnemyDied;
                _enemy.OnEffectExpired -= OnEffectExpired;
                _enemy.OnAttack -= OnAttack;
                _enemy.OnMeleeAttack -= OnMeleeAttack;
            }

            if (_view != null)
            {
                _view.AttackAnimationHit -= OnAttackAnimationHit;
            }
            
            // Random.value lies in [0,1], which gives about a 40% chance of dropping a bonus
            // matching the enemy's ability type.
            if (Random.value <= 0.4f)
            {
                BonusView bonusViewIns = Instantiate(_bonusViewPrefab, transform.position, Quaternion.identity);
                bonusViewIns.Setup(enemy.AbilityType);
            }

            // Setting the dead state first makes state ticks do nothing until Destroy, which Unity
            // defers to the end of the frame, removes the object.
            _stateMachine.SetState(_deadState);
            Destroy(gameObject);
        }

        /// <summary>
        /// Receives launch data raised by the ranged abilities, plays a sound for the type and
        /// spawns the projectile from the shared pool. FlyAttack raises six launches per volley, so
        /// each volley plays its sound six times.
        /// </summary>
        private void OnAttack(ProjectileLaunchData data)
        {
            switch (_enemy.Ability)
            {
                case EnemyAbilityType.MiddleAttack:
                case EnemyAbilityType.TankAttack:
                    _soundService.PlaySound(SoundType.FrogAttack, 1f);
                    break;
                case EnemyAbilityType.FlyAttack:
                    _soundService.PlaySound(SoundType.FlyAttack, 1f);
                    break;
            }
            
            if (_enemy.Ability == EnemyAbilityType.MiddleAttack ||
                _enemy.Ability == EnemyAbilityType.TankAttack ||
                _enemy.Ability == EnemyAbilityType.FlyAttack)
            {
                _projectilePool.Spawn(data);
            }
        }

        /// <summary>
        /// Raised when a MeleeAttack ability attacks. It only starts the bite animation; the damage
        /// check happens at the animation's hit event.
        /// </summary>
        private void OnMeleeAttack()
        {
            if (_enemy == null || !_enemy.IsAlive)
            {
                return;
            }

            _soundService.PlaySound(SoundType.FrogAttack, 1f);
            _view.PlayBiteAttack();
        }

        /// <summary>
        /// Called from the view's animation event at the bite's hit frame.
        /// </summary>
        private void OnAttackAnimationHit()
        {
            if (_enemy == null || !_enemy.IsAlive)
            {
                return;
            }

            if (_enemy.Ability == EnemyAbilityType.MeleeAttack)
            {
                // MeleeAttack checks range again at the hit frame, so a target that moved away
                // during the wind-up is missed. Damage reaches the cat view only if it implements
                // IDamageable.
                if (Vector2.Distance(_view.Position, _catView.Position) > _enemy.AttackRange)
                {
                    return;
                }

                if (_catView is IDamageable damageable)
                {
                    damageable.TakeDamage(_enemy.Damage);
                }
                return;
            }

            if (_enemy.Ability == EnemyAbilityType.FastAttack)
            {
                if (_pendingMeleeTarget == null)
                {
                    return;
                }

                float distanceToTarget = Vector2.Distance(_view.Position, _catView.Position);
                // FastAttack allows 0.15 units beyond AttackRange; with a range of 1, the bite
                // lands up to 1.15 units away.
                float meleeHitDistance = _enemy.AttackRange + 0.15f;
                if (distanceToTarget <= meleeHitDistance)
                {
                    _pendingMeleeTarget.TakeDamage(_enemy.Damage);
                }

                // Cleared whether or not the bite hit, so each bite deals at most one hit.
                _pendingMeleeTarget = null;
            }
        }
    }
}
