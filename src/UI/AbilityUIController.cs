/*
 * Keeps the ability icons in sync with the cat. On initialization it clears the icons and shows
 * the current heritage's abilities. After that, each pickup event adds an icon, and the shield
 * icon is removed once the saved-heart event reports the shield as unavailable. Dispose
 * unsubscribes and clears the icons.
 */
using System;
using Game;
using UnityEngine;
using Zenject;

namespace UI
{
    public sealed class AbilityUIController : IInitializable, IDisposable
    {
        private AbilityPanelView _abilityPanelView;
        private ICat _cat;

        public AbilityUIController(AbilityPanelView abilityPanelView, ICat cat)
        {
            _abilityPanelView = abilityPanelView;
            _cat = cat;
        }

        public void Initialize()
        {
            _cat.OnPickUp += _abilityPanelView.AddAbility;
            _cat.OnSavedHeart += ClearSavedHeart;
            Clear();
            Setup();
        }

        public void Dispose()
        {
            _cat.OnPickUp -= _abilityPanelView.AddAbility;
            _cat.OnSavedHeart -= ClearSavedHeart;
            Clear();
        }

        /// <summary>
        /// With no heritage, the panel stays empty after the Clear that runs just before this.
        /// </summary>
        private void Setup()
        {
            if (_cat.CurrentHeritage != null)
            {
                Debug.Log("_cat.CurrentHeritage != null");
                _abilityPanelView.Setup(_cat.CurrentHeritage.GetAbility());
                return;
            }

            Debug.Log("_cat.CurrentHeritage == null");
        }

        /// <summary>
        /// Only a false value matters here. A true value leaves the icons unchanged.
        /// </summary>
        private void ClearSavedHeart(bool isShieldAvailable)
        {
            if (!isShieldAvailable)
            {
                _abilityPanelView.ClearOneTimeShieldAbility();
            }
        }

        private void Clear()
        {
            _abilityPanelView.ClearAbility();
        }
    }
}
