// Small replacement for Zenject, written from this game's callers (src/), not from the library's code.
// Installers and the lifecycle interfaces (IDisposable is System.IDisposable).
using UnityEngine;

namespace Zenject
{
    public interface IInitializable { void Initialize(); }

    public interface ITickable { void Tick(); }

    public interface IFixedTickable { void FixedTick(); }

    /// <summary>A plain installer; the project's ZenjectExtensions.Install injects it and runs it.</summary>
    public abstract class Installer
    {
        [Inject] protected DiContainer Container;

        public abstract void InstallBindings();
    }

    /// <summary>An installer component; a context injects and runs those on its own GameObject.</summary>
    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container;

        public abstract void InstallBindings();
    }
}
