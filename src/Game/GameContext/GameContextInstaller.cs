/*
 * Zenject installer for the game scene: binds the camera, runs the cat, blood, projectile, enemy,
 * level and UI installers set in the inspector, then binds the game-over controller.
 */
using Game.UI;
using UnityEngine;
using Zenject;

namespace Game.GameContext
{
    public sealed class GameContextInstaller : MonoInstaller
    {
        [SerializeField]
        private CatInstaller _catInstaller;
        [SerializeField]
        private ProjectileInstaller _projectileInstaller;
        [SerializeField]
        private BloodInstaller _bloodInstaller;
        [SerializeField]
        private EnemyInstaller _enemyInstaller;
        [SerializeField]
        private UIInstaller _uiInstaller;
        [SerializeField]
        private LevelInstaller _levelInstaller;

        public override void InstallBindings()
        {
            // Passing true also searches inactive objects, and AsSingle shares one Camera with
            // every consumer.
            Container.Bind<Camera>().FromComponentInHierarchy(true).AsSingle();

            Container.Install(_catInstaller)
                .Install(_bloodInstaller)
                .Install(_projectileInstaller)
                .Install(_enemyInstaller)
                .Install(_levelInstaller)
                .Install(_uiInstaller);
            // Binding its interfaces lets Zenject call Initialize and Dispose on it with the
            // context.
            Container.BindInterfacesAndSelfTo<GameOverController>().AsSingle();
        }
    }
}
