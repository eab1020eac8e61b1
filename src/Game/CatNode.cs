using System;

namespace Game
{
    /// <summary>
    /// One cat of the family tree, as saved.
    /// </summary>
    [Serializable]
    public sealed class CatNode
    {
        public int Id;
        public string Name;
        /// <summary>
        /// The CatConfig.Id of this cat's config.
        /// </summary>
        public string ConfigId;
        public BloodType BloodType;
        public GenderType GenderType;
        public int Generation;
        public bool HasInheritedAbility;
        /// <summary>
        /// Meaningful only when HasInheritedAbility is true.
        /// </summary>
        public AbilityType InheritedAbility;
    }
}
