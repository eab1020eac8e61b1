using UnityEngine;
using Zenject;

namespace Game
{
    [System.Serializable]
    public sealed class LevelInstaller : Installer
    {
        [SerializeField] private LevelManager _levelManager;

        public override void InstallBindings()
        {
            // Bound with its interfaces so Zenject calls Initialize on the scene instance.
            Container.BindInterfacesAndSelfTo<LevelManager>().FromInstance(_levelManager).AsSingle();
        }
    }
}
