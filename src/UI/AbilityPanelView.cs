/*
 * Shows one prebuilt icon per ability type: icons whose types are in the cat's current set are
 * active and the rest are hidden. Awake maps each serialized AbilityView to its type once. Setup,
 * AddAbility and ClearOneTimeShieldAbility then look views up by type, and _activeAbilities
 * records which icons are shown so an ability is never added twice.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public sealed class AbilityPanelView : MonoBehaviour
    {
        [SerializeField] private AbilityView[] _abilityViews;

        /// <summary>
        /// Built in Awake and keyed by AbilityType, so it holds at most one view per type.
        /// </summary>
        private readonly Dictionary<AbilityType, AbilityView> _abilityViewByType =
            new Dictionary<AbilityType, AbilityView>();

        private readonly List<AbilityView> _activeAbilities = new List<AbilityView>();

        private void Awake()
        {
            BuildDictionary();
            ClearAbility();
        }

        /// <summary>
        /// A null list does nothing and leaves the current icons. Otherwise the icons are rebuilt
        /// from scratch. For example, [A, B, A] shows A and B, because AddAbility ignores the
        /// repeated A.
        /// </summary>
        public void Setup(List<AbilityType> heritageAbility)
        {
            if (heritageAbility == null)
            {
                return;
            }

            ClearAbility();

            foreach (AbilityType abilityType in heritageAbility)
            {
                Debug.Log(abilityType);
                AddAbility(abilityType);
            }
        }

        public void AddAbility(AbilityType newAbilityType)
        {
            // A type with no matching view is ignored without a log.
            if (!_abilityViewByType.TryGetValue(newAbilityType, out AbilityView abilityView))
            {
                return;
            }

            if (_activeAbilities.Contains(abilityView))
            {
                return;
            }

            abilityView.gameObject.SetActive(true);
            _activeAbilities.Add(abilityView);
        }

        public void ClearAbility()
        {
            // Walks the serialized array rather than the active list, so icons left enabled in the
            // scene are hidden too.
            foreach (AbilityView abilityView in _abilityViews)
            {
                if (abilityView != null)
                {
                    abilityView.gameObject.SetActive(false);
                }
            }

            _activeAbilities.Clear();
        }

        /// <summary>
        /// Removes only the one-time shield icon and leaves the other shown icons alone.
        /// </summary>
        public void ClearOneTimeShieldAbility()
        {
            if (!_abilityViewByType.TryGetValue(AbilityType.OneTimeShield,
                    out AbilityView abilityView))
            {
                return;
            }

            abilityView.gameObject.SetActive(false);
            _activeAbilities.Remove(abilityView);
        }

        private void BuildDictionary()
        {
            _abilityViewByType.Clear();

            foreach (AbilityView abilityView in _abilityViews)
            {
                if (abilityView == null)
                {
                    continue;
                }

                AbilityType abilityType = abilityView.GetAbilityType();

                // If two views share a type, the first one in the array is kept. The later one is
                // logged and skipped, so it stays hidden after Awake.
                if (_abilityViewByType.ContainsKey(abilityType))
                {
                    Debug.Log(
                        $"Для AbilityType {abilityType} уже есть AbilityView",
                        this
                    );
                    continue;
                }

                _abilityViewByType.Add(abilityType, abilityView);
            }
        }
    }
}
