using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Visual side of an enemy on its own GameObject: movement, sprite, animation and effect visuals.
    /// </summary>
    public sealed class EnemyView : MonoBehaviour
    {
        [Serializable]
        public sealed class StatusEffectView
        {
            public StatusEffectType Type;
            public GameObject Effect;
        }

        [SerializeField] private SpriteRenderer _spriteRenderer;
        [SerializeField] private Animator _animator;
        [SerializeField] private MovementBounds _movementBounds;
        [SerializeField] private List<StatusEffectView> _effects = new List<StatusEffectView>();

        private static readonly int AttackHash = Animator.StringToHash("Attack");

        /// <summary>
        /// Raised by the attack animation's event through AttackHit.
        /// </summary>
        public event Action AttackAnimationHit;

        public Vector2 Position => transform.position;

        /// <summary>
        /// The direction is not normalized, so abilities can scale it (a half-speed retreat).
        /// </summary>
        public void Move(Vector2 direction, float speed, float deltaTime)
        {
            var nextPosition = (Vector2)transform.position + direction * (speed * deltaTime);

            if (_movementBounds != null)
            {
                nextPosition = _movementBounds.ClampPosition(nextPosition);
            }

            transform.position = nextPosition;

            // Same facing rule as the cat: no horizontal movement keeps the last facing.
            if (direction.x > 0f)
                _spriteRenderer.flipX = false;
            else if (direction.x < 0f)
                _spriteRenderer.flipX = true;
        }

        public void SetSprite(Sprite sprite)
        {
            _spriteRenderer.sprite = sprite;
        }

        public void SetAnimController(RuntimeAnimatorController controller)
        {
            _animator.runtimeAnimatorController = controller;
        }

        /// <summary>
        /// Turns on only the visuals of the given type.
        /// </summary>
        public void ShowEffect(StatusEffectType type)
        {
            foreach (StatusEffectView effect in _effects)
            {
                effect.Effect.SetActive(effect.Type == type);
            }
        }

        public void DisableAllEffects()
        {
            foreach (StatusEffectView effect in _effects)
            {
                effect.Effect.SetActive(false);
            }
        }

        public void PlayBiteAttack()
        {
            _animator.SetTrigger(AttackHash);
        }

        /// <summary>
        /// Called by the attack animation's event at the hit frame.
        /// </summary>
        public void AttackHit()
        {
            AttackAnimationHit?.Invoke();
        }
    }
}
