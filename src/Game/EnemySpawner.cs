/*
 * Creates enemies at the scene's spawn points from a table of type, config and prefab entries, and
 * keeps the facades it creates so callers can list the enemies. Both spawn methods choose a random
 * spawn point; one picks the entry by type, the other at random. Instances come from the Zenject
 * container, so their services are injected before Initialize runs, and the positions of all spawn
 * points are passed to each new enemy as its patrol path.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Game
{
    public sealed class EnemySpawner : MonoBehaviour
    {
        [SerializeField] private Transform[] _spawnPoints;
        [SerializeField] private EnemySpawnEntry[] _enemies;

        [System.Serializable]
        public sealed class EnemySpawnEntry
        {
            public EnemyAbilityType Type;
            public EnemyConfig Config;
            public EnemyFacade Prefab;
        }

        private DiContainer _container;

        /// <summary>
        /// Facades are only ever added. Destroyed ones compare equal to null under Unity's rules
        /// and are skipped in GetEnemies.
        /// </summary>
        private readonly List<EnemyFacade> _enemyFacades = new();

        [Inject]
        public void Construct(DiContainer container)
        {
            _container = container;
        }

        public Enemy SpawnByType(EnemyAbilityType type)
        {
            if (!HasSpawnPoints() || !HasEnemies())
            {
                return null;
            }

            // Returns the first complete entry of that type; if none exists, a warning is logged
            // and null is returned.
            EnemySpawnEntry entry = GetEntry(type);
            if (entry == null)
            {
                Debug.LogWarning($"EnemySpawner: не найден враг типа {type}");
                return null;
            }

            Transform spawnPoint = _spawnPoints[Random.Range(0, _spawnPoints.Length)];
            return SpawnInternal(entry, spawnPoint.position);
        }

        public void SpawnRandom()
        {
            if (!HasSpawnPoints() || !HasEnemies())
            {
                return;
            }

            Transform spawnPoint = _spawnPoints[Random.Range(0, _spawnPoints.Length)];
            // A randomly chosen entry may be incomplete, in which case SpawnInternal spawns
            // nothing.
            EnemySpawnEntry entry = _enemies[Random.Range(0, _enemies.Length)];
            SpawnInternal(entry, spawnPoint.position);
        }

        private EnemySpawnEntry GetEntry(EnemyAbilityType type)
        {
            if (_enemies == null)
            {
                return null;
            }

            for (int i = 0; i < _enemies.Length; i++)
            {
                EnemySpawnEntry entry = _enemies[i];
                if (entry == null)
                {
                    continue;
                }

                // Entries missing a config or prefab are skipped, so a later complete entry of the
                // same type is used instead.
                if (entry.Type == type && entry.Config != null && entry.Prefab != null)
                {
                    return entry;
                }
            }

            return null;
        }

        private Enemy SpawnInternal(EnemySpawnEntry entry, Vector3 position)
        {
            if (entry == null || entry.Config == null || entry.Prefab == null)
            {
                return null;
            }

            // Use DI container, so EnemyFacade can inject ICatView and other dependencies.
            EnemyFacade instance = _container.InstantiatePrefabForComponent<EnemyFacade>(entry.Prefab, position, Quaternion.identity, null);

            // Initialize must run after instantiation, because it uses the ability factory that
            // the container's Construct call has already supplied.
            instance.name = $"{entry.Prefab.name}_{entry.Type}";
            // Every enemy receives the same full list of spawn point positions as its patrol path.
            instance.Initialize(entry.Config, GetSpawnPointPositions());
            _enemyFacades.Add(instance);

            return instance.Enemy;
        }
        
        private Vector2[] GetSpawnPointPositions()
        {
            // Each Vector3 position converts to a Vector2 by dropping z.
            Vector2[] positions = new Vector2[_spawnPoints.Length];
            for (int i = 0; i < _spawnPoints.Length; i++)
            {
                positions[i] = _spawnPoints[i].position;
            }

            return positions;
        }

        private bool HasSpawnPoints()
        {
            return _spawnPoints != null && _spawnPoints.Length > 0;
        }

        private bool HasEnemies()
        {
            return _enemies != null && _enemies.Length > 0;
        }

        public List<Enemy> GetEnemies()
        {
            List<Enemy> enemies = new List<Enemy>();
            foreach (EnemyFacade enemyFacade in _enemyFacades)
            {
                // Unity's null check catches facades whose objects were destroyed, such as those
                // of dead enemies.
                if (enemyFacade == null || enemyFacade.Enemy == null)
                {
                    continue;
                }

                enemies.Add(enemyFacade.Enemy);
            }

            return enemies;
        }
    }
}
