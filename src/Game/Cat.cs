/*
 * Holds the player cat's gameplay state: health, a one-shot shield, at most one poison effect,
 * collected abilities in a Heritage, and an attack limited by fire rate. Zenject injects
 * Construct, then calls Initialize, which pulls the current config and breeding node from
 * BreedingManager. Every stat property reads that config, so none of them work before Initialize.
 * Poison only advances when outside code calls Tick(deltaTime). Results leave through events:
 * health events for the UI, and OnAttack carrying ProjectileLaunchData for whatever spawns the
 * projectiles.
 */
using System;
using Game.Core;
using UnityEngine;
using Zenject;

namespace Game
{
    public sealed class Cat : ICat, IInitializable, IProjectileAttacker // описывает поведение кота (здоровье, получение эффектов, сцепки с абилками и методы)
    {
        /// <summary>
        /// Stays null until Initialize, and MaxHealth, MoveSpeed, AttackRate and AttackRange all
        /// dereference it.
        /// </summary>
        private CatConfig _currentConfig;
        [Inject] private ISoundService _soundService;

        /// <summary>
        /// Initialize replaces this with a fresh instance, so nothing added to it before Initialize
        /// survives.
        /// </summary>
        private Heritage _heritage = new Heritage(); //невидимая сумка где хранятся абилки текущего кота
        
        private int _currentHealth;
        private bool _isAlive;
        /// <summary>
        /// Game time (Time.time) before which Attack ignores calls; it starts at 0, so the first
        /// shot is never blocked.
        /// </summary>
        private float _nextAttackTime;

        private BreedingManager _breedingManager;
        private BloodEffectFactory _bloodEffectFactory;

        /// <summary>
        /// Armed by Initialize or PickUp when the heritage holds OneTimeShield; the first positive
        /// hit in TakeDamage spends it.
        /// </summary>
        private bool _oneTimeShieldAvailable;
        
        public event Action<int, int> OnHealthChanged; // Текущее здоровье / максимальное здоровье
        public event Action<int> OnDamaged;
        public event Action OnDied;
        public event Action<bool> OnSavedHeart;
        public event Action<AbilityType> OnPickUp;
        public event Action<ProjectileLaunchData> OnAttack;

        public int CurrentHealth => _currentHealth;
        
        /// <summary>
        /// Comes straight from the config, so abilities never raise maximum health.
        /// </summary>
        public int MaxHealth => _currentConfig.BaseHealth;
        
        /// <summary>
        /// The boost multiplies the config value, e.g. a config speed of 2 becomes 2 × 1.35 = 2.7
        /// with MoveSpeedBoost.
        /// </summary>
        public float MoveSpeed
        {
            get
            {
                var moveSpeed = _currentConfig.MoveSpeed;

                if (_heritage.Contains(AbilityType.MoveSpeedBoost))
                    moveSpeed *= 1.35f;

                return moveSpeed;
            }
        }

        /// <summary>
        /// Shots per second, and both modifiers stack multiplicatively: a rate of 1 with both
        /// abilities gives 1 × 1.4 × 0.75 = 1.05.
        /// </summary>
        public float AttackRate
        {
            get
            {
                var attackRate = _currentConfig.AttackRate;

                if (_heritage.Contains(AbilityType.AttackSpeedBoost))
                    attackRate *= 1.4f;

                if (_heritage.Contains(AbilityType.DoubleShotSlowReload))
                    attackRate *= 0.75f;

                return attackRate;
            }
        }
        
        public float AttackRange => _currentConfig.AttackRange;
        
        public bool IsAlive => _isAlive;
        
        public Heritage CurrentHeritage => _heritage;
        
        public CatConfig CurrentConfig => _currentConfig;
        
        /// <summary>
        /// Only one poison is tracked at a time; _poisonEffect holds meaningful data only while
        /// _hasPoisonEffect is true.
        /// </summary>
        private bool _hasPoisonEffect;
        private PoisonEffect _poisonEffect;
        
        public bool HasPoisonEffect => _hasPoisonEffect;
        public bool HasOneTimeShieldAvailable => _oneTimeShieldAvailable;
        
        public event Action OnPoisonEffectExpired;

        /// <summary>
        /// Zenject method injection; these dependencies must be set before Initialize reads
        /// CurrentCatConfig.
        /// </summary>
        [Inject]
        private void Construct(BreedingManager breedingManager, BloodEffectFactory bloodEffectFactory)
        {
            _breedingManager = breedingManager;
            _bloodEffectFactory = bloodEffectFactory;
        }

        /// <summary>
        /// Order matters: the config is read first because MaxHealth depends on it, and the
        /// inherited ability is added before the shield flag is derived, so an inherited
        /// OneTimeShield starts armed.
        /// </summary>
        public void Initialize()
        {
            _currentConfig = _breedingManager.CurrentCatConfig;
            _currentHealth = MaxHealth;
            _isAlive = true;
            _heritage = new Heritage();
            _heritage.SetBloodType(_currentConfig.BloodType);

            CatNode currentNode = _breedingManager.CurrentCatNode;

            if (currentNode != null && currentNode.HasInheritedAbility)
            {
                AbilityType inheritedAbility = currentNode.InheritedAbility;

                _heritage.AddAbility(inheritedAbility);

                Debug.Log($"У текущего кота есть наследуемая абилка: {inheritedAbility}");
            }

            _oneTimeShieldAvailable = _heritage.Contains(AbilityType.OneTimeShield);
            // Passes false so a reset never raises OnPoisonEffectExpired.
            ClearPoisonEffect(false);
            // Raised here so listeners show full health as soon as the cat is set up.
            OnHealthChanged?.Invoke(_currentHealth, MaxHealth);
        }
        
        /// <summary>
        /// Dead cats and values of zero or less are ignored; an armed shield swallows one whole hit
        /// of any size. Otherwise health drops and is floored at 0, e.g. 3 health hit for 5 becomes
        /// 0.
        /// </summary>
        public void TakeDamage(int value)
        {
            Debug.Log("TakeDamage");
            
            if (!_isAlive)
                return;

            if (value <= 0)
                return;
            

            if (_oneTimeShieldAvailable)
            {
                _oneTimeShieldAvailable = false;
                
                // Reports false here, meaning the shield is now spent.
                OnSavedHeart?.Invoke(_oneTimeShieldAvailable);
                
                Debug.Log("OneTimeShield blocked damage");
                
                return;
            }

            _currentHealth -= value;

            if (_currentHealth < 0)
                _currentHealth = 0;

            // Carries the requested value, not the amount actually removed, so the example above
            // still reports 5.
            OnDamaged?.Invoke(value);
            OnHealthChanged?.Invoke(_currentHealth, MaxHealth);

            // Death clears poison quietly before OnDied, so no expiry event follows a death.
            if (_currentHealth == 0)
            {
                _isAlive = false;
                ClearPoisonEffect(false);
                OnDied?.Invoke();
            }
        }

        /// <summary>
        /// Health is capped at MaxHealth, e.g. 2 of 3 healed by 5 ends at 3; OnHealthChanged fires
        /// even when already full.
        /// </summary>
        public void Heal(int value)
        {
            if (!_isAlive)
                return;
            
            if (value <= 0)
                return;

            _currentHealth += value;

            if (_currentHealth > MaxHealth)
                _currentHealth = MaxHealth;

            OnHealthChanged?.Invoke(_currentHealth, MaxHealth);
        }
        
        /// <summary>
        /// A mutable struct held in a field; Tick edits it through the field itself, so the changes
        /// persist.
        /// </summary>
        private struct PoisonEffect
        {
            public float RemainingTime;
            public float DamagePerSecond;
            public float DamageAccumulator;

            public PoisonEffect(float duration, float damagePerSecond)
            {
                RemainingTime = duration;
                DamagePerSecond = damagePerSecond;
                DamageAccumulator = 0f;
            }
        }
        
        /// <summary>
        /// Only poison with a positive duration is applied. A new poison replaces the current one
        /// and restarts both its timer and its accumulator; every other effect type is ignored.
        /// </summary>
        public void ApplyEffect(StatusEffectData effectData)
        {
            Debug.Log("ApplyEffect");
            
            if (!_isAlive)
                return;

            if (effectData.Type != StatusEffectType.Poison)
                return;

            if (effectData.Duration <= 0f)
                return;

            _poisonEffect = new PoisonEffect(
                effectData.Duration,
                effectData.DamagePerSecond
            );

            _hasPoisonEffect = true;
        }
        
        /// <summary>
        /// Fractional damage builds up in the accumulator and only whole points are dealt. At 0.5
        /// damage per second with 0.02 s steps, about 100 ticks (2 s) pass before 1 point lands,
        /// and the fraction left over carries into later ticks.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (!_isAlive || !_hasPoisonEffect)
                return;

            _poisonEffect.RemainingTime -= deltaTime;

            if (_poisonEffect.DamagePerSecond > 0f)
            {
                _poisonEffect.DamageAccumulator += _poisonEffect.DamagePerSecond * deltaTime;

                int damage = Mathf.FloorToInt(_poisonEffect.DamageAccumulator);

                if (damage > 0)
                {
                    _poisonEffect.DamageAccumulator -= damage;

                    TakeDamage(damage);
                    
                    // TakeDamage may have killed the cat and already cleared the poison, so the
                    // expiry check is skipped.
                    if (!_isAlive)
                        return;
                }
            }

            // Expiry is checked after the damage step, so the final tick's damage still lands
            // before the effect ends.
            if (_poisonEffect.RemainingTime <= 0f)
            {
                Debug.Log("[Cat] Poison expired");

                ClearPoisonEffect(true);
            }
        }
        
        /// <summary>
        /// Abilities already held return early without an event. This also means that picking up
        /// OneTimeShield again after it was spent does not re-arm it.
        /// </summary>
        public void PickUp(AbilityType newAbility)
        {
            if (_heritage.Contains(newAbility))
                return;

            _heritage.AddAbility(newAbility);
            
            if(newAbility == AbilityType.OneTimeShield)
            {
                _oneTimeShieldAvailable = true;
                // Reports true so listeners can show the shield as armed.
                OnSavedHeart?.Invoke(_oneTimeShieldAvailable);
            }

            OnPickUp?.Invoke(newAbility);
        }
        
        /// <summary>
        /// notifyExpired is true only for natural expiry in Tick; reset and death pass false.
        /// </summary>
        private void ClearPoisonEffect(bool notifyExpired)
        {
            _hasPoisonEffect = false;
            _poisonEffect = default;

            if (notifyExpired)
                OnPoisonEffectExpired?.Invoke();
        }
        
        /// <summary>
        /// Ignored when the cat is dead, when the rate is zero or less (this also avoids dividing
        /// by zero below), or while the cooldown runs.
        /// </summary>
        public void Attack(Vector2 attackPosition, Vector2 direction)
        {
            if (!_isAlive)
                return;

            if (AttackRate <= 0f)
                return;

            // Ограничение скорострельности
            if (Time.time < _nextAttackTime)
                return;

            // The cooldown is 1 / AttackRate seconds, e.g. a rate of 1.05 allows one shot about
            // every 0.95 s.
            _nextAttackTime = Time.time + (1f / AttackRate);

            // A single status effect is created per attack, and both double-shot projectiles share
            // it.
            var effectData = _bloodEffectFactory.CreateStatusEffect(_currentConfig.BloodType);

            float projectileScale = GetProjectileScale();

            // Fires two projectiles 8° to either side of the aim direction. This branch returns
            // before the attack sound call below.
            if (_heritage.Contains(AbilityType.DoubleShotSlowReload))
                {
                    // Двойной выстрел
                    Vector2 leftDirection = Rotate(direction.normalized, -8f);
                    Vector2 rightDirection = Rotate(direction.normalized, 8f);

                    var firstLaunch = new ProjectileLaunchData(
                        attackPosition,
                        leftDirection,
                        11f,
                        _currentConfig.Damage,
                        projectileScale,
                        GetDamageType(_currentConfig.BloodType),
                         _currentConfig.AttackRange,
                        "Player",
                        effectData
                    );

                    var secondLaunch = new ProjectileLaunchData(
                        attackPosition,
                        rightDirection,
                        11f,
                        _currentConfig.Damage,
                        projectileScale,
                        GetDamageType(_currentConfig.BloodType),
                         _currentConfig.AttackRange,
                        "Player",
                        effectData
                    );

                    OnAttack?.Invoke(firstLaunch);
                    OnAttack?.Invoke(secondLaunch);
                    return;
                }

            var launchData = new ProjectileLaunchData(
                attackPosition,
                direction.normalized,
                11f,
                _currentConfig.Damage,
                projectileScale,
                GetDamageType(_currentConfig.BloodType),
                 _currentConfig.AttackRange,
                "Player",
                effectData
            );

            OnAttack?.Invoke(launchData);
            _soundService.PlaySound(SoundType.CatAttack, 1f);
        }
        
        /// <summary>
        /// Returns 1, or 1.6 when the heritage holds LargeProjectile.
        /// </summary>
        private float GetProjectileScale()
        {
            float scale = 1f;

            if (_heritage.Contains(AbilityType.LargeProjectile))
                scale = 1.6f;

            return scale;
        }

        /// <summary>
        /// A standard 2D rotation where positive angles turn counter-clockwise, e.g. (1, 0) turned
        /// by 8° gives about (0.990, 0.139). The result is normalized again.
        /// </summary>
        private Vector2 Rotate(Vector2 direction, float angleDegrees)
        {
            float angleRadians = angleDegrees * Mathf.Deg2Rad;
            float sin = Mathf.Sin(angleRadians);
            float cos = Mathf.Cos(angleRadians);

            float x = (direction.x * cos) - (direction.y * sin);
            float y = (direction.x * sin) + (direction.y * cos);

            return new Vector2(x, y).normalized;
        }
        
        /// <summary>
        /// Blood type A maps to Fire, B to Ice and AB to Water; any other blood type falls back to
        /// Physical.
        /// </summary>
        private DamageType GetDamageType(BloodType bloodType)
        {
            DamageType damageType;
            
            switch (bloodType)
            {
                case BloodType.A: damageType = DamageType.Fire; break;
                case BloodType.B: damageType = DamageType.Ice; break;
                case BloodType.AB: damageType = DamageType.Water; break;
                default: damageType = DamageType.Physical; break;
            }

            return damageType;
        }
    }
}
