/*
 * Holds a blood type and a list of ability types, with methods to replace the list, add one
 * ability, test membership and read both values back.
 */
using System.Collections.Generic;
using Game.Core;

namespace Game
{
    public interface IHeritage
    {
        void SetBloodType(BloodType bloodType);

        void SetAbility(List<AbilityType> ability);

        void AddAbility(AbilityType ability);

        bool Contains(AbilityType abilityType);

        BloodType GetBloodType();

        List<AbilityType> GetAbility();
    }
}
