/*
 * Serializable record linking two parent ids to a child id, with a nullable ability from the
 * previous run.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public sealed class BreedingRecord
    {
        public int Id;
        public int FirstParentId;
        public int SecondParentId;
        public int ChildId;
        public AbilityType? PreviousRunAbility;
    }
}
