/*
 * Subscribes to the attacker's OnAttack in Initialize and unsubscribes in Dispose. Between the two
 * calls, each attack's launch data becomes one bullet taken from the pool; before Initialize,
 * attacks create no bullets.
 */
using System;
using Game.Core;
using Zenject;

namespace Game
{
    /// <summary>
    /// Превращает выстрелы кота в пули из пула.
    /// </summary>
    public sealed class ProjectileSpawner : IProjectileSpawner, IInitializable, IDisposable
    {
        private readonly IProjectileAttacker _attacker;
        private readonly IProjectilePool _projectilePool;

        public ProjectileSpawner(IProjectileAttacker attacker, IProjectilePool projectilePool)
        {
            _attacker = attacker;
            _projectilePool = projectilePool;
        }

        public void Initialize() => _attacker.OnAttack += CreateProjectile;

        public void Dispose() => _attacker.OnAttack -= CreateProjectile;

        public void CreateProjectile(ProjectileLaunchData data)
        {
            _projectilePool.Spawn(data);
        }
    }
}
