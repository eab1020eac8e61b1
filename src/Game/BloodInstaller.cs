/*
 * Registers one shared BloodEffectFactory instance in the installing Zenject container.
 */
using System;
using Zenject;

namespace Game
{
    [Serializable]
    public sealed class BloodInstaller : Installer
    {
        public override void InstallBindings()
        {
            Container.Bind<BloodEffectFactory>().AsSingle();
        }
    }
}
