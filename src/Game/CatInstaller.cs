/*
 * A Zenject installer that binds Cat as one shared instance under its interfaces and its own type,
 * the scene's CatView as ICatView, and the movement and attack controllers. With these bindings
 * Zenject drives Initialize, Tick and FixedTick.
 */
using UnityEngine;
using Zenject;

namespace Game
{
    [System.Serializable]
    public sealed class CatInstaller : Installer // регистрация кота
    {
        [SerializeField] private CatView _catView;
        [SerializeField] private Transform _spawnPoint;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<Cat>().AsSingle();
            
            Container
                .Bind<ICatView>()
                .FromInstance(_catView)
                .AsSingle();
            
            Container.BindInterfacesAndSelfTo<CatMoveController>().AsSingle();
            // Bound only through its interfaces, so the controller is reachable as ITickable but
            // not by its class.
            Container.BindInterfacesTo<CatAttackController>().AsSingle();
        }
    }
}
