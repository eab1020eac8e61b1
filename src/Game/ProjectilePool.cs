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
            Projectile projectile = TakeFree();

            if (projectile == null)
            {
                projectile = Object.Instantiate(_prefab, data.Origin, Quaternion.identity);
            }

            projectile.Launch(data, Despawn);
            return projectile;
        }

        public void Despawn(IProjectile coin)
        {
            if (!(coin is Projectile projectile) || projectile == null)
            {
                return;
            }

            if (!projectile.gameObject.activeSelf)
            {
                return;
            }

            projectile.gameObject.SetActive(false);
            _free.Push(projectile);
        }

        /// <summary>
        /// Skips projectiles destroyed with their scene.
        /// </summary>
        private Projectile TakeFree()
        {
            while (_free.Count > 0)
            {
                Projectile projectile = _free.Pop();

                if (projectile != null)
                {
                    return projectile;
                }
            }

            return null;
        }
    }
}
