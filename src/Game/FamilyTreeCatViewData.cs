/*
 * Plain data for drawing one cat in the family tree: id, name, icon sprite, blood type, gender and
 * generation.
 */
using UnityEngine;

namespace Game
{
    public sealed class FamilyTreeCatViewData
    {
        public int Id;
        public string Name;
        public Sprite Icon;
        public BloodType BloodType;
        public GenderType GenderType;
        public int Generation;
    }
}
