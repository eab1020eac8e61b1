/*
 * Connects a scene cat object to an injected Cat model. Each frame it advances the model and
 * mirrors its state back as the sprite, animator controller, poison overlay and walk animation.
 * Damage, status effects and bonus pickups are passed to the model, and entering a teleport
 * trigger raises OnTeleport for listeners. Move and ResetStartPosition are called from outside and
 * clamp positions against optional bounds. Start reads Cat.CurrentConfig, so the model must be
 * injected before Start runs.
 */
using System;
using System.Collections;
using Game.Core;
using UI.Level;
using UnityEngine;
using Zenject;

namespace Game
{
    public sealed class CatView : MonoBehaviour, ICatView, IDamageable, IStatusEffectReceiver
    {
        [Header("Damage Flash")]
        [SerializeField] private Color _damageColor = Color.red;
        /// <summary>
        /// Seconds the body stays tinted with _damageColor before its color is restored.
        /// </summary>
        [SerializeField] private float _damageFlashDuration = 1f;
        
        [SerializeField] private SpriteRenderer _bodyRenderer;
        [SerializeField] private Transform _startPoint;
        [SerializeField] private GameObject _poisonEffect;
        
        [SerializeField] private Animator _animator;
        [SerializeField] private MovementBounds _movementBounds;
        
        [Inject] private Cat _cat;
        [Inject] private ISoundService _soundService;
        
        public event Action OnTeleport;
        
        public UnityEngine.Vector2 Position => transform.position;
        /// <summary>
        /// Start replaces this with the renderer's own color, so a flash restores the scene tint
        /// rather than plain white.
        /// </summary>
        private UnityEngine.Color _defaultBodyColor = UnityEngine.Color.white;

        /// <summary>
        /// Holds the running flash so a new hit can stop it; null when no flash is in progress.
        /// </summary>
        private Coroutine _damageFlashCoroutine;
        /// <summary>
        /// Hashed once and shared by all instances, so SetBool does no string lookup per call.
        /// </summary>
        private static readonly int WalkHash = Animator.StringToHash("Walk");
        
        private void Start()
        {
            if (_cat == null)
            {
                Debug.Log("Cat is null!");
            }

            if (_cat.CurrentConfig == null)
            {
                UnityEngine.Debug.Log("Cat.CurrentConfig is null!");
            }
            
            SetAnimController();
            
            if (_bodyRenderer != null)
            {
                _bodyRenderer.sprite = _cat.CurrentConfig.DefaultSprite;
                // Captured in Start, before any flash can run, so it never records the damage
                // color.
                _defaultBodyColor = _bodyRenderer.color;
            }

            // Removed again in OnDestroy so the model doesn't keep calling a destroyed view.
            _cat.OnPoisonEffectExpired += OnPoisonEffectExpired;

            if (_poisonEffect != null)
            {
                _poisonEffect.SetActive(false);
            }
            
            SetWalkAnimation(false);
        }

        private void OnDestroy()
        {
            if (_cat != null)
            {
                _cat.OnPoisonEffectExpired -= OnPoisonEffectExpired;
            }
        }

        private void Update()
        {
            if (_cat == null)
            {
                return;
            }

            _cat.Tick(UnityEngine.Time.deltaTime);
            // Runs after Tick, so the overlay follows HasPoisonEffect in the same frame the model
            // changes it.
            UpdatePoisonVisual();
        }

        /// <summary>
        /// Public so it can be called again to swap controllers after the cat's config changes.
        /// </summary>
        public void SetAnimController()
        {
            if (_animator != null)
            {
                var currentController = _cat.CurrentConfig.AnimatorController;
                _animator.runtimeAnimatorController = currentController;
            }
        }

        private void OnPoisonEffectExpired()
        {
            if (_poisonEffect != null)
            {
                _poisonEffect.SetActive(false);
            }
        }

        private void UpdatePoisonVisual()
        {
            if (_poisonEffect == null)
            {
                return;
            }

            _poisonEffect.SetActive(_cat.HasPoisonEffect);
        }
        
        private void OnTriggerEnter2D(UnityEngine.Collider2D other)
        {
            if (other.CompareTag("Teleport"))
            {
                Debug.Log("Cat entered teleport");
                OnTeleport?.Invoke();
            }
            
            // Checked separately from the teleport tag, so a collider with either tag gets its own
            // handling.
            if (other.CompareTag("Bonus"))
            {
                _soundService.PlaySound(SoundType.Pickup, 1f);
                // Expects a BonusView on the collider's object; deactivating that object stops it
                // from being picked up again.
                var abilityType = other.gameObject.GetComponent<BonusView>().AbilityType;
                _cat.PickUp(abilityType);
                other.gameObject.SetActive(false);
            }
        }

        public void Move(UnityEngine.Vector2 direction, float speed, float deltaTime)
        {
            // Near-zero input stops the walk animation and leaves the position unchanged.
            if (direction.sqrMagnitude <= UnityEngine.Mathf.Epsilon)
            {
                SetWalkAnimation(false);
                return;
            }
            
            SetWalkAnimation(true);

            // Normalizing keeps diagonal moves at the same speed. For example, (1,1) becomes about
            // (0.707,0.707), so speed 5 with deltaTime 0.02 moves 0.1 units.
            direction = direction.normalized;
            var nextPosition = (UnityEngine.Vector2)transform.position + direction * (speed * deltaTime);
            if (_movementBounds != null)
            {
                nextPosition = _movementBounds.ClampPosition(nextPosition);
            }
            transform.position = nextPosition;
        }

        public void ResetStartPosition()
        {
            // The start point is clamped too, so a start point placed outside the bounds still
            // puts the cat inside them.
            UnityEngine.Vector2 restartPosition = _startPoint.position;
            if (_movementBounds != null)
            {
                restartPosition = _movementBounds.ClampPosition(restartPosition);
            }
            transform.position = restartPosition;
            SetWalkAnimation(false);
        }

        public void Rotation(bool value)
        {
            // Only the sprite is mirrored; the transform and colliders stay as they are.
            _bodyRenderer.flipX = value;
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void TakeDamage(int value)
        {
            // Female configs play TakeDamageKitty, all other genders play TakeDamageCat.
            _soundService.PlaySound(_cat.CurrentConfig.GenderType == GenderType.Female ? SoundType.TakeDamageKitty : SoundType.TakeDamageCat, 1f);
            _cat.TakeDamage(value);
            PlayDamageFlash();
        }

        public void ApplyEffect(StatusEffectData effectData)
        {
            UnityEngine.Debug.Log($"effectData: {effectData.Type}");
            _cat.ApplyEffect(effectData);
        }
        
        private void PlayDamageFlash()
        {
            if (_bodyRenderer == null)
            {
                return;
            }

            // Stopping the earlier flash gives every hit the full duration; otherwise that flash
            // would restore the color early.
            if (_damageFlashCoroutine != null)
            {
                StopCoroutine(_damageFlashCoroutine);
            }

            _damageFlashCoroutine = StartCoroutine(DamageFlashCoroutine());
        }

        private IEnumerator DamageFlashCoroutine()
        {
            _bodyRenderer.color = _damageColor;
            yield return new WaitForSeconds(_damageFlashDuration);
            _bodyRenderer.color = _defaultBodyColor;
            // Cleared so the next PlayDamageFlash doesn't try to stop a finished coroutine.
            _damageFlashCoroutine = null;
        }

        private void SetWalkAnimation(bool isWalking)
        {
            if (_animator == null)
            {
                return;
            }

            _animator.SetBool(WalkHash, isWalking);
        }
    }
}
