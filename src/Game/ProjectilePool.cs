/*
 * Keeps returned bullets on a stack and reuses the most recently returned one before it
 * instantiates a new copy of the prefab. Each spawned bullet gets this pool's Despawn as its
 * release callback, so a bullet returns itself here when its flight ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Пул пуль: переиспользует выключенные, новые создаёт из префаба.
    /// </summary>
    public sealed class ProjectilePool : IProjectilePool
    {
        private readonly Projectile _prefab;
        private readonly Stack<Projectile> _free = new Stack<Projectile>();

        public ProjectilePool(Projectile prefab)
        {
            _prefab = prefab;
        }

        public IProjectile Spawn(ProjectileLaunchData data)
        {
            Projectile projectile = _free.Count > 0
                ? _free.Pop()
                : Object.Instantiate(_prefab, data.Origin, Quaternion.identity);

            projectile.Launch(data, Despawn);
            return projectile;
        }

        public void Despawn(IProjectile projectile)
        {
            // The cast expects a Projectile from this pool; any other IProjectile throws
            // InvalidCastException.
            var pooledProjectile = (Projectile)projectile;

            pooledProjectile.gameObject.SetActive(false);
            _free.Push(pooledProjectile);
        }
    }
}
