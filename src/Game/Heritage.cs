/*
 * Holds one blood type and a list of ability types behind IHeritage; setters replace or extend
 * them, and getters read them back.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The current cat's blood type and the abilities it holds.
    /// </summary>
    public sealed class Heritage : IHeritage
    {
        private BloodType _bloodType;
        private List<AbilityType> _abilities = new List<AbilityType>();

        public void SetBloodType(BloodType bloodType)
        {
            _bloodType = bloodType;
        }

        /// <summary>
        /// Keeps the given list itself, not a copy, and GetAbility returns that same list, so a
        /// change made through either reference shows up in both. Passing null makes AddAbility and
        /// Contains throw.
        /// </summary>
        public void SetAbility(List<AbilityType> ability)
        {
            _abilities = ability;
        }

        public void AddAbility(AbilityType ability)
        {
            _abilities.Add(ability);
        }

        public bool Contains(AbilityType abilityType)
        {
            return _abilities.Contains(abilityType);
        }

        public BloodType GetBloodType()
        {
            return _bloodType;
        }

        public List<AbilityType> GetAbility()
        {
            return _abilities;
        }
    }
}
