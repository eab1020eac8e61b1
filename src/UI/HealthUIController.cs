/*
 * Connects the cat to the health display. The initial values come once from the cat's maximum
 * health and shield state. After that, health-change and saved-heart events update the view until
 * Dispose unsubscribes.
 */
using System;
using Game;
using UnityEngine;
using Zenject;

namespace UI
{
    public sealed class HealthUIController : IInitializable, IDisposable
    {
        private HealthView _healthView;
        private ICat _cat;

        public HealthUIController(
            HealthView healthView,
            ICat cat)
        {
            _healthView = healthView;
            _cat = cat;
        }

        public void Initialize()
        {
            _cat.OnHealthChanged += _healthView.SetHealth;
            _cat.OnSavedHeart += _healthView.SetSaveHeart;

            Setup();
        }

        public void Dispose()
        {
            _cat.OnHealthChanged -= _healthView.SetHealth;
            _cat.OnSavedHeart -= _healthView.SetSaveHeart;
        }

        private void Setup()
        {
            // With no heritage, the view keeps its existing text and heart state until the first
            // event arrives.
            if (_cat.CurrentHeritage != null)
            {
                _healthView.SetupHealth(_cat.MaxHealth);
                _healthView.SetupSavedHeart(_cat.HasOneTimeShieldAvailable);
            }
        }
    }
}
