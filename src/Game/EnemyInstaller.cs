/*
 * Zenject installer that registers the scene's EnemySpawner instance, and a single
 * EnemyAbilityFactory as the IEnemyAbilityFactory that EnemyFacade receives.
 */
using UnityEngine;
using Zenject;

namespace Game
{
    [System.Serializable]
    public sealed class EnemyInstaller : Installer
    {
        [SerializeField] private EnemySpawner _enemySpawner;

        public override void InstallBindings()
        {
            Container.Bind<EnemySpawner>().FromInstance(_enemySpawner).AsSingle();
            Container.Bind<IEnemyAbilityFactory>().To<EnemyAbilityFactory>().AsSingle();
        }
    }
}
