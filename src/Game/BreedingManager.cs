using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Game
{
    /// <summary>
    /// Keeps the family tree: the current cat, new cats from breeding or after a death, and the
    /// JSON save in persistentDataPath, written after every change.
    /// </summary>
    public sealed class BreedingManager : IInitializable
    {
        private const string SaveFileName = "family_tree.json";

        private static readonly string[] FemaleNames =
        {
            "Муся", "Мурка", "Багира", "Василиса", "Соня", "Маруся", "Ночка", "Пуша"
        };

        private static readonly string[] MaleNames =
        {
            "Барсик", "Мурзик", "Васька", "Рыжик", "Пушок", "Тимоша", "Кузя", "Феликс"
        };

        private readonly CatConfig[] _catConfigs;

        private TreeSaveData _tree = new TreeSaveData();

        // Pending breeding, set by PreviewNewCatConfig and used by CreateNewCat.
        private CatConfig _pendingChildConfig;
        private BloodType _pendingPartnerBlood;
        private GenderType _pendingPartnerGender;
        private string _pendingPartnerName;
        private AbilityType? _pendingAbility;

        // Pending cat after a death, set by PreviewRandomNewCatConfig.
        private CatConfig _pendingRandomConfig;

        public BreedingManager(CatConfig[] catConfigs)
        {
            _catConfigs = catConfigs;
        }

        public IReadOnlyList<CatNode> Cats => _tree.Cats;

        public CatNode CurrentCatNode => _tree.Cats.FirstOrDefault(cat => cat.Id == _tree.CurrentCatId);

        public CatConfig CurrentCatConfig => FindConfig(CurrentCatNode?.ConfigId);

        private static string SavePath => Path.Combine(Application.persistentDataPath, SaveFileName);

        public void Initialize()
        {
            _tree = Load();

            if (_tree.Cats.Count == 0)
            {
                StartNewTree();
            }
        }

        public string GenerateRandomCatName(GenderType genderType)
        {
            string[] names = genderType == GenderType.Female ? FemaleNames : MaleNames;

            return names[Random.Range(0, names.Length)];
        }

        /// <summary>
        /// Picks the child's blood type (then its gender) and keeps child, partner and ability
        /// pending for CreateNewCat. Returns null when no config has that blood type and gender.
        /// </summary>
        public CatConfig PreviewNewCatConfig(AbilityType? ability, BloodType partnerBlood, GenderType partnerGender, string partnerName)
        {
            CatNode current = CurrentCatNode;
            BloodType childBlood = GetChildBloodType(current.BloodType, partnerBlood);
            GenderType childGender = Random.Range(0, 2) == 0 ? GenderType.Female : GenderType.Male;

            _pendingChildConfig = FindConfig(childBlood, childGender);
            _pendingPartnerBlood = partnerBlood;
            _pendingPartnerGender = partnerGender;
            _pendingPartnerName = partnerName;
            _pendingAbility = ability;

            return _pendingChildConfig;
        }

        /// <summary>
        /// Adds the pending partner and the child with a breeding record, makes the child current
        /// and saves.
        /// </summary>
        public void CreateNewCat(string childName)
        {
            CatNode current = CurrentCatNode;
            CatNode partner = new CatNode
            {
                Id = _tree.NextCatId++,
                Name = _pendingPartnerName,
                ConfigId = FindConfig(_pendingPartnerBlood, _pendingPartnerGender)?.Id,
                BloodType = _pendingPartnerBlood,
                GenderType = _pendingPartnerGender,
                Generation = current.Generation
            };

            CatNode child = CreateNode(childName, _pendingChildConfig, current.Generation + 1);
            child.HasInheritedAbility = _pendingAbility.HasValue;
            child.InheritedAbility = _pendingAbility.GetValueOrDefault();

            _tree.Cats.Add(partner);
            _tree.Cats.Add(child);
            _tree.Breedings.Add(new BreedingRecord
            {
                Id = _tree.NextBreedingId++,
                FirstParentId = current.Id,
                SecondParentId = partner.Id,
                ChildId = child.Id,
                PreviousRunAbility = _pendingAbility
            });
            _tree.CurrentCatId = child.Id;

            _pendingChildConfig = null;
            _pendingPartnerName = null;
            _pendingAbility = null;

            Save();
        }

        /// <summary>
        /// A random config, kept pending for CreateRandomNewCat.
        /// </summary>
        public CatConfig PreviewRandomNewCatConfig()
        {
            _pendingRandomConfig = GetRandomConfig();

            return _pendingRandomConfig;
        }

        /// <summary>
        /// A parentless cat of the pending (or a random) config in the next generation, made
        /// current and saved.
        /// </summary>
        public void CreateRandomNewCat(string name)
        {
            CatConfig config = _pendingRandomConfig ?? GetRandomConfig();
            CatNode cat = CreateNode(name, config, CurrentCatNode.Generation + 1);

            _tree.Cats.Add(cat);
            _tree.CurrentCatId = cat.Id;
            _pendingRandomConfig = null;

            Save();
        }

        private void StartNewTree()
        {
            CatConfig founderConfig = _catConfigs[0];
            CatNode founder = CreateNode(GenerateRandomCatName(founderConfig.GenderType), founderConfig, 1);

            _tree.Cats.Add(founder);
            _tree.CurrentCatId = founder.Id;

            Save();
        }

        private CatNode CreateNode(string name, CatConfig config, int generation)
        {
            return new CatNode
            {
                Id = _tree.NextCatId++,
                Name = name,
                ConfigId = config.Id,
                BloodType = config.BloodType,
                GenderType = config.GenderType,
                Generation = generation
            };
        }

        /// <summary>
        /// Equal parents pass their type on, A with B gives AB, any other pair gives one of the two
        /// at random.
        /// </summary>
        private static BloodType GetChildBloodType(BloodType first, BloodType second)
        {
            if (first == second)
                return first;

            if ((first == BloodType.A && second == BloodType.B) || (first == BloodType.B && second == BloodType.A))
                return BloodType.AB;

            return Random.Range(0, 2) == 0 ? first : second;
        }

        private CatConfig GetRandomConfig()
        {
            return _catConfigs[Random.Range(0, _catConfigs.Length)];
        }

        private CatConfig FindConfig(string configId)
        {
            return _catConfigs.FirstOrDefault(config => config.Id == configId);
        }

        private CatConfig FindConfig(BloodType bloodType, GenderType genderType)
        {
            return _catConfigs.FirstOrDefault(config => config.BloodType == bloodType && config.GenderType == genderType);
        }

        private TreeSaveData Load()
        {
            return File.Exists(SavePath)
                ? JsonConvert.DeserializeObject<TreeSaveData>(File.ReadAllText(SavePath))
                : new TreeSaveData();
        }

        private void Save()
        {
            File.WriteAllText(SavePath, JsonConvert.SerializeObject(_tree, Formatting.Indented));
        }
    }
}
