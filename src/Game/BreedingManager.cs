using System;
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
            _catConfigs = catConfigs ?? Array.Empty<CatConfig>();
        }

        public IReadOnlyList<CatNode> Cats => _tree.Cats;

        public CatNode CurrentCatNode => _tree.Cats.FirstOrDefault(cat => cat.Id == _tree.CurrentCatId);

        public CatConfig CurrentCatConfig
        {
            get
            {
                CatNode node = CurrentCatNode;

                if (node == null)
                    return null;

                // Falls back to blood type and gender when the saved config id is no longer there.
                return FindConfig(node.ConfigId) ?? FindConfig(node.BloodType, node.GenderType);
            }
        }

        private static string SavePath => Path.Combine(Application.persistentDataPath, SaveFileName);

        public void Initialize()
        {
            _tree = Load();

            if (_tree.Cats.Count == 0)
            {
                StartNewTree();
            }
            else if (CurrentCatNode == null)
            {
                // A save whose current id matches no cat goes on with its last cat.
                _tree.CurrentCatId = _tree.Cats[_tree.Cats.Count - 1].Id;
                Save();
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

            if (current == null)
            {
                Debug.LogError("Текущий кот отсутствует");
                return null;
            }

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
        /// and saves. Does nothing without a previewed child.
        /// </summary>
        public void CreateNewCat(string childName)
        {
            CatNode current = CurrentCatNode;

            if (current == null || _pendingChildConfig == null)
            {
                Debug.LogError("Нет предпросмотра нового кота");
                return;
            }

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

            if (config == null)
            {
                Debug.LogError("Нет конфигов котов");
                return;
            }

            int generation = (CurrentCatNode?.Generation ?? 0) + 1;
            CatNode cat = CreateNode(name, config, generation);

            _tree.Cats.Add(cat);
            _tree.CurrentCatId = cat.Id;
            _pendingRandomConfig = null;

            Save();
        }

        private void StartNewTree()
        {
            _tree = new TreeSaveData();

            CatConfig founderConfig = _catConfigs.FirstOrDefault();

            if (founderConfig == null)
            {
                Debug.LogError("Нет конфигов котов");
                return;
            }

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
            CatConfig[] configs = _catConfigs.Where(config => config != null).ToArray();

            if (configs.Length == 0)
                return null;

            return configs[Random.Range(0, configs.Length)];
        }

        private CatConfig FindConfig(string configId)
        {
            return _catConfigs.FirstOrDefault(config => config != null && config.Id == configId);
        }

        private CatConfig FindConfig(BloodType bloodType, GenderType genderType)
        {
            return _catConfigs.FirstOrDefault(config =>
                config != null && config.BloodType == bloodType && config.GenderType == genderType);
        }

        private TreeSaveData Load()
        {
            string path = SavePath;

            if (!File.Exists(path))
                return new TreeSaveData();

            try
            {
                TreeSaveData tree = JsonConvert.DeserializeObject<TreeSaveData>(File.ReadAllText(path));

                if (tree == null)
                    return new TreeSaveData();

                tree.Cats ??= new List<CatNode>();
                tree.Breedings ??= new List<BreedingRecord>();

                return tree;
            }
            catch (Exception exception) when (exception is JsonException || exception is IOException)
            {
                Debug.LogError($"Не удалось загрузить дерево: {exception.Message}");
                return new TreeSaveData();
            }
        }

        private void Save()
        {
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(SavePath, JsonConvert.SerializeObject(_tree, Formatting.Indented));
            }
            catch (IOException exception)
            {
                Debug.LogError($"Не удалось сохранить дерево: {exception.Message}");
            }
        }
    }
}
