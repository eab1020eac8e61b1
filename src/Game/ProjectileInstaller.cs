using System;
using UnityEngine;
using Zenject;

namespace Game
{
    [Serializable]
    public sealed class ProjectileInstaller : Installer
    {
        [SerializeField] private Projectile _projectilePrefab;

        public override void InstallBindings()
        {
            // The pool needs the prefab, so it is built here and bound as an instance.
            Container
                .Bind<IProjectilePool>()
                .FromInstance(new ProjectilePool(_projectilePrefab))
                .AsSingle();

            // Bound to its interfaces so Zenject calls Initialize and Dispose.
            Container.BindInterfacesTo<ProjectileSpawner>().AsSingle();
        }
    }
}
