/*
 * Serializable family tree save state: next cat and breeding id counters, the current cat id, and
 * cat and breeding lists, empty by default.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    [Serializable]
    public sealed class TreeSaveData
    {
        public int NextCatId;
        public int NextBreedingId;
        public int CurrentCatId;
        public List<CatNode> Cats = new();
        public List<BreedingRecord> Breedings = new();
    }
}
