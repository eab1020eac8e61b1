// Small replacement for Zenject, written from this game's callers (src/), not from the library's code.
// The contexts, used by the host only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    // The lifecycle lists of one context's own bindings.
    internal sealed class Kernel
    {
        private readonly List<IInitializable> _initializables;
        private readonly List<ITickable> _tickables;
        private readonly List<IFixedTickable> _fixedTickables;
        private readonly List<IDisposable> _disposables;
        private bool _initialized, _disposed;

        internal static void Install(DiContainer container, GameObject contextObject, IEnumerable<GameObject> toInject)
        {
            // Installers come from the MonoInstaller components on the context's own GameObject,
            // unlike Zenject, where a context runs the installers listed in its inspector fields.
            foreach (MonoInstaller installer in contextObject.GetComponents<MonoInstaller>())
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (GameObject go in toInject) container.InjectGameObject(go);
        }

        internal Kernel(DiContainer container)
        {
            container.ResolveNonLazy();
            _initializables = container.InstancesOf<IInitializable>();
            _tickables = container.InstancesOf<ITickable>();
            _fixedTickables = container.InstancesOf<IFixedTickable>();
            _disposables = container.InstancesOf<IDisposable>();
        }

        internal void Initialize()
        {
            if (_initialized) return;
            _initialized = true;
            foreach (IInitializable i in _initializables) i.Initialize();
        }

        internal void Tick()
        {
            if (_initialized && !_disposed) foreach (ITickable t in _tickables) t.Tick();
        }

        internal void FixedTick()
        {
            if (_initialized && !_disposed) foreach (IFixedTickable t in _fixedTickables) t.FixedTick();
        }

        internal void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            for (int i = _disposables.Count - 1; i >= 0; i--) _disposables[i].Dispose();
        }
    }

    // DontDestroyOnLoad; Awake fills the root container from its MonoInstallers and initializes at once.
    [DefaultExecutionOrder(-10000)]
    public sealed class ProjectContext : MonoBehaviour
    {
        /// <summary>
        /// This is set only when a ProjectContext object awakens, so it stays null until then,
        /// unlike Zenject, where reading Instance creates the project context on first access.
        /// </summary>
        public static ProjectContext Instance { get; private set; }

        public DiContainer Container { get; private set; }

        private Kernel _kernel;

        private void Awake()
        {
            Instance = this;
            Container = new DiContainer();
            Kernel.Install(Container, gameObject, new[] { gameObject });
            _kernel = new Kernel(Container);
            _kernel.Initialize();
        }

        private void Update() => _kernel?.Tick();

        private void FixedUpdate() => _kernel?.FixedTick();

        private void OnDestroy() => _kernel?.Dispose();
    }

    // Awake before the scene's other objects: child container, its MonoInstallers, then every MonoBehaviour
    // of the active scene injected (inactive ones too); Initialize in Start, Dispose when destroyed.
    [DefaultExecutionOrder(-9999)]
    public sealed class SceneContext : MonoBehaviour
    {
        public DiContainer Container { get; private set; }

        private Kernel _kernel;

        private void Awake()
        {
            ProjectContext project = ProjectContext.Instance;
            Container = new DiContainer(project != null ? project.Container : null);
            Kernel.Install(Container, gameObject, SceneManager.GetActiveScene().GetRootGameObjects());
            _kernel = new Kernel(Container);
        }

        private void Start() => _kernel?.Initialize();

        private void Update() => _kernel?.Tick();

        private void FixedUpdate() => _kernel?.FixedTick();

        private void OnDestroy() => _kernel?.Dispose();
    }
}
