/*
 * A plain C# enemy model built from an EnemyConfig. It tracks health, at most one status effect
 * that can scale movement and attack speed and deal damage over time, and raises events that other
 * code acts on to attack, play melee and handle death. The effect only advances when outside code
 * calls Tick(deltaTime). Unlike the cat, it accepts any effect type except Physical.
 */
using System;
using UnityEngine;
using Zenject;
using Object = System.Object;

namespace Game
{
    public sealed class Enemy : IEnemy
    {
        public event Action<int, int> OnHealthChanged; //передаёт актуальное значение хп

        /// <summary>
        /// Passes the instance itself, so one shared handler can tell which enemy died.
        /// </summary>
        public event Action<Enemy> OnDied; // умер

        public event Action<ProjectileLaunchData> OnAttack; // передаёт данные о пуле

        public event Action OnEffectExpired;
        
        public event Action OnMeleeAttack;
        
        public event Action OnAttackAnimationStarted;

        private readonly EnemyConfig _config;

        private int _currentHealth;
        private bool _isAlive;
        
        /// <summary>
        /// Captured once from the config; the effective speeds are base × multiplier, e.g. a move
        /// speed of 2 under a 0.5 slow becomes 1.
        /// </summary>
        private readonly float _baseMoveSpeed;
        private readonly float _baseAttackRate;

        private bool _hasActiveEffect;
        private ActiveEffect _activeEffect;
        
        private float _moveSpeedMultiplier = 1f;
        private float _attackSpeedMultiplier = 1f;

        public int CurrentHealth => _currentHealth;
        public int MaxHealth { get; }

        public float MoveSpeed => _baseMoveSpeed * _moveSpeedMultiplier;
        public float AttackRate => _baseAttackRate * _attackSpeedMultiplier;
        
        public float AttackRange { get; }
        public bool IsAlive => _isAlive;

        public EnemyAbilityType Ability { get; }
        public int Damage { get; }
        public AbilityType AbilityType { get; }
        
        public bool HasActiveEffect => _hasActiveEffect;

        /// <summary>
        /// Null when no effect is active.
        /// </summary>
        public StatusEffectType? ActiveEffectType
        {
            get
            {
                if (!_hasActiveEffect)
                    return null;

                return _activeEffect.Data.Type;
            }
        }

        public Enemy(EnemyConfig config)
        {
            _config = config;

            MaxHealth = _config.BaseHealth;
            _baseMoveSpeed = _config.MoveSpeed;
            _baseAttackRate = _config.AttackRate;

            AttackRange = _config.AttackRange;
            Ability = _config.Ability;
            Damage = _config.Damage;

            AbilityType = _config.AbilityType;
            _currentHealth = MaxHealth;
            _isAlive = true;
            _hasActiveEffect = false;
        }

        /// <summary>
        /// Health is floored at 0, e.g. 2 health hit for 3 becomes 0. The health event fires on
        /// every call while alive. At zero the effect is cleared quietly and its multipliers reset
        /// before OnDied(this) is raised.
        /// </summary>
        public void TakeDamage(int value)
        {
            if (!IsAlive)
                return;

            _currentHealth = Mathf.Max(
                0,
                _currentHealth - value
            );

            OnHealthChanged?.Invoke(
                CurrentHealth,
                MaxHealth
            );

            if (CurrentHealth > 0)
                return;

            _isAlive = false;
            ClearEffect(false);

            OnDied?.Invoke(this);
        }

        /// <summary>
        /// Only forwards data built elsewhere, and only while the enemy is alive.
        /// </summary>
        public void RaiseAttack(ProjectileLaunchData data)
        {
            if (!_isAlive)
                return;
            
            OnAttack?.Invoke(data);
        }
        
        /// <summary>
        /// A new effect replaces the current one, restarting its timer and accumulator. The
        /// multipliers are then recalculated, so speeds change at once.
        /// </summary>
        public void ApplyEffect(StatusEffectData effectData)
{
    if (!IsAlive)
        return;

    // Физический урон эффекта не накладывает
    if (effectData.Type == StatusEffectType.Physical)
        return;

    if (effectData.Duration <= 0f)
        return;

    _activeEffect = new ActiveEffect(effectData);
    _hasActiveEffect = true;

    RecalculateMultipliers();

    Debug.Log(
        $"[Enemy] Effect applied: {effectData.Type}, " +
        $"Duration={effectData.Duration}, " +
        $"MoveSpeed={MoveSpeed}, AttackRate={AttackRate}"
    );
}

        /// <summary>
        /// Works like the cat's poison: fractional damage accumulates and whole points are dealt.
        /// At 1.5 damage per second with 1 s ticks, the first tick deals 1 and keeps 0.5, and the
        /// second reaches 2.0 and deals 2.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (!IsAlive || !_hasActiveEffect)
                return;

            _activeEffect.RemainingTime -= deltaTime;

            // Self-damage (poison)
            if (_activeEffect.Data.DamagePerSecond > 0f)
            {
                _activeEffect.DamageAccumulator +=
                    _activeEffect.Data.DamagePerSecond * deltaTime;

                int damage = Mathf.FloorToInt(
                    _activeEffect.DamageAccumulator
                );

                if (damage > 0)
                {
                    _activeEffect.DamageAccumulator -= damage;
                    TakeDamage(damage);

                    // A lethal tick has already cleared the effect through TakeDamage.
                    if (!IsAlive)
                        return;
                }
            }

            if (_activeEffect.RemainingTime <= 0f)
            {
                Debug.Log(
                    $"[Enemy] Effect expired: {_activeEffect.Data.Type}"
                );

                ClearEffect(true);
            }
        }

        /// <summary>
        /// Builds a one-line status string for logging, showing remaining time to two decimals.
        /// </summary>
        public string GetDebugStats()
        {
            return
                $"HP={CurrentHealth}/{MaxHealth}, " +
                $"MoveSpeed={MoveSpeed}, " +
                $"AttackRate={AttackRate}, " +
                $"HasEffect={_hasActiveEffect}, " +
                $"EffectType={(_hasActiveEffect ? _activeEffect.Data.Type.ToString() : "None")}, " +
                $"Remaining={(_hasActiveEffect ? _activeEffect.RemainingTime.ToString("F2") : "0")}";
        }

        /// <summary>
        /// Resetting the multipliers here returns the speeds to their base values whenever an
        /// effect ends.
        /// </summary>
        private void ClearEffect(
            bool notifyExpired
        )
        {
            _hasActiveEffect = false;
            _activeEffect = default;

            ResetMultipliers();

            if (notifyExpired)
                OnEffectExpired?.Invoke();
        }
        
        /// <summary>
        /// Multipliers come from the current effect alone and never stack; resetting first leaves
        /// 1× when no effect is active.
        /// </summary>
        private void RecalculateMultipliers()
        {
            ResetMultipliers();

            if (!_hasActiveEffect)
                return;

            StatusEffectData effect = _activeEffect.Data;

            _moveSpeedMultiplier = effect.MoveSpeedMultiplier;

            _attackSpeedMultiplier = effect.AttackSpeedMultiplier;
        }

        private void ResetMultipliers()
        {
            _moveSpeedMultiplier = 1f;
            _attackSpeedMultiplier = 1f;
        }

        /// <summary>
        /// A mutable struct held in a field; Tick changes it through the field, so the updates
        /// persist.
        /// </summary>
        private struct ActiveEffect
        {
            public StatusEffectData Data;

            public float RemainingTime;
            public float DamageAccumulator;

            public ActiveEffect(
                StatusEffectData data
            )
            {
                Data = data;
                RemainingTime = data.Duration;
                DamageAccumulator = 0f;
            }
        }
        
        /// <summary>
        /// Only raises the event, and only while alive; any damage is up to the listeners.
        /// </summary>
        public void PerformMeleeAttack()
        {
            if (!_isAlive)
                return;

            OnMeleeAttack?.Invoke();
        }
    }
}
