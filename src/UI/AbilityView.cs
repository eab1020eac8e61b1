/*
 * Tags an ability icon with the AbilityType that the panel uses to look it up.
 */
using Game;
using UnityEngine;

namespace UI
{
    public sealed class AbilityView : MonoBehaviour
    {
        [SerializeField] private AbilityType _abilityType;

        public AbilityType GetAbilityType()
        {
            return _abilityType;
        }
    }
}
