using UnityEngine;
using Zenject;

namespace Game
{
    /// <summary>
    /// Sits on the project context, so the sound service outlives scene loads.
    /// </summary>
    public sealed class SoundInstaller : MonoInstaller
    {
        [SerializeField] private SoundService _soundService;

        public override void InstallBindings()
        {
            Container.Bind<ISoundService>().FromInstance(_soundService).AsSingle();
        }
    }
}
