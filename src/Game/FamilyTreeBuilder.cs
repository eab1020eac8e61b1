using System.Collections.Generic;
using System.Linq;

namespace Game
{
    /// <summary>
    /// Turns the breeding manager's cats into display data for the family tree view.
    /// </summary>
    public sealed class FamilyTreeBuilder
    {
        private readonly BreedingManager _breedingManager;
        private readonly CatConfig[] _catConfigs;

        public FamilyTreeBuilder(BreedingManager breedingManager, CatConfig[] catConfigs)
        {
            _breedingManager = breedingManager;
            _catConfigs = catConfigs;
        }

        /// <summary>
        /// One entry per cat, ordered by generation; within a generation cats keep their save order.
        /// </summary>
        public List<FamilyTreeCatViewData> BuildTree()
        {
            return _breedingManager.Cats
                .OrderBy(cat => cat.Generation)
                .Select(cat => new FamilyTreeCatViewData
                {
                    Id = cat.Id,
                    Name = cat.Name,
                    Icon = FindConfig(cat.ConfigId)?.IconSprite,
                    BloodType = cat.BloodType,
                    GenderType = cat.GenderType,
                    Generation = cat.Generation
                })
                .ToList();
        }

        private CatConfig FindConfig(string configId)
        {
            return _catConfigs.FirstOrDefault(config => config.Id == configId);
        }
    }
}
