/*
 * Installs an Installer into a DiContainer. Injecting first fills the installer's injected
 * members, such as Container, which InstallBindings then uses; the container is returned for
 * chaining.
 */
using System.Runtime.CompilerServices;
using Zenject;

namespace Game
{
    /// <summary>
    /// Общие расширения для установки Zenject-инсталлеров.
    /// </summary>
    public static class ZenjectExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DiContainer Install(this DiContainer container, Installer installer)
        {
            container.Inject(installer);
            installer.InstallBindings();
            return container;
        }
    }
}
