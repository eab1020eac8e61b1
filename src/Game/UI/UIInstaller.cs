/*
 * Binds three scene views from inspector fields as single instances so other classes can be
 * injected with them. The health and ability UI controllers are then registered by their
 * interfaces only.
 */
using UI;
using UnityEngine;
using Zenject;

namespace Game.UI
{
    [System.Serializable]
    public sealed class UIInstaller : Installer
    {
        [SerializeField] private HealthView _healthView;
        [SerializeField] private AbilityPanelView _abilityPanelView;
        [SerializeField] private LevelView _levelView;

        public override void InstallBindings()
        {
            Container.Bind<HealthView>().FromInstance(_healthView).AsSingle();
            Container.Bind<AbilityPanelView>().FromInstance(_abilityPanelView).AsSingle();
            Container.Bind<LevelView>().FromInstance(_levelView).AsSingle();

            // Nothing injects the controllers; their interfaces let Zenject initialize and dispose
            // them.
            Container.BindInterfacesTo<HealthUIController>().AsSingle();
            Container.BindInterfacesTo<AbilityUIController>().AsSingle();
        }
    }
}
