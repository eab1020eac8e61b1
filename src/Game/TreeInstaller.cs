/*
 * Binds the family-tree services: the inspector-set cat configs as one instance, the breeding
 * manager by interfaces and type, and the builder.
 */
using UnityEngine;
using Zenject;

namespace Game
{
    public sealed class TreeInstaller : MonoInstaller
    {
        [SerializeField]
        private CatConfig[] _catConfigs;

        public override void InstallBindings()
        {
            Container.BindInstance(_catConfigs).AsSingle();

            Container.BindInterfacesAndSelfTo<BreedingManager>().AsSingle();

            // NonLazy creates the builder at container start even if nothing requests it.
            Container
                .Bind<FamilyTreeBuilder>()
                .AsSingle()
                .NonLazy();
        }
    }
}
