/*
 * Moves one pooled bullet in a straight line every frame after Launch, and hands it back through
 * the release callback once its lifetime or range runs out or it hits something damageable. Launch
 * resets the timers and the flying flag, so a reused object starts clean. While the flag is off,
 * Update and trigger hits do nothing, which keeps a bullet waiting in the pool inert.
 */
using System;
using Game.Core;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Пуля: летит по прямой, исчезает по времени жизни, дальности или попаданию.
    /// </summary>
    public sealed class Projectile : MonoBehaviour, IProjectile
    {
        private ProjectileLaunchData _data;
        private Action<Projectile> _releaseAction;
        private float _elapsedTime;
        private float _travelledDistance;
        private bool _isFlying;

        public void Launch(ProjectileLaunchData data, Action<Projectile> releaseAction)
        {
            _data = data;
            _releaseAction = releaseAction;
            _elapsedTime = 0f;
            _travelledDistance = 0f;
            _isFlying = true;

            // The position is set before the object is activated, so a reused bullet does not show
            // for a frame at the spot where it last despawned.
            transform.position = data.Origin;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            if (!_isFlying)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            // Direction is not normalized, so speed 10 with direction (0.5, 0) covers 5 units a
            // second; the distance below adds up the actual steps.
            Vector2 step = _data.Direction * (_data.Speed * deltaTime);
            transform.position = (Vector2)transform.position + step;

            _elapsedTime += deltaTime;
            _travelledDistance += step.magnitude;

            // Whichever limit comes first ends the flight: at speed 10 with range 3, that is after
            // about 0.3 s, even if Lifetime is 2 s.
            if (_elapsedTime >= _data.Lifetime || _travelledDistance >= _data.Range)
            {
                Despawn();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!_isFlying)
            {
                return;
            }

            // The shooter's own side is passed through, and so is anything that cannot be damaged.
            if (other.CompareTag(_data.TargetTag))
            {
                return;
            }

            // The search runs up the parents, so a collider on a child object still damages the
            // target that owns it.
            IDamageable damageable = other.GetComponentInParent<IDamageable>();
            if (damageable == null)
            {
                return;
            }

            damageable.TakeDamage(_data.Damage);

            if (damageable is IStatusEffectReceiver receiver)
            {
                receiver.ApplyEffect(_data.EffectData);
            }

            // Despawn clears the flying flag first, so any later trigger in the same frame is
            // ignored and the target is hit only once.
            Despawn();
        }

        public void Despawn()
        {
            _isFlying = false;
            _releaseAction(this);
        }
    }
}
