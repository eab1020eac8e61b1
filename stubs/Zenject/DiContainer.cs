// Small replacement for Zenject, written from this game's callers (src/), not from the library's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class InjectAttribute : Attribute { }

    public sealed class ConcreteBinder
    {
        internal readonly Type[] Contracts;
        internal Type Concrete;
        internal object Instance;
        internal bool HasInstance, FromHierarchy, IncludeInactive, Single, IsNonLazy;

        internal ConcreteBinder(Type[] contracts, Type concrete) { Contracts = contracts; Concrete = concrete; }

        public ConcreteBinder To<TConcrete>() { Concrete = typeof(TConcrete); return this; }

        public ConcreteBinder FromInstance(object instance)
        {
            Instance = instance;
            HasInstance = true;
            if (instance != null) Concrete = instance.GetType();
            return this;
        }

        public ConcreteBinder FromComponentInHierarchy(bool includeInactive = true)
        {
            FromHierarchy = true;
            IncludeInactive = includeInactive;
            return this;
        }

        // One instance per concrete type in the owning container, shared by all its contracts.
        public ConcreteBinder AsSingle() { Single = true; return this; }

        public ConcreteBinder NonLazy() { IsNonLazy = true; return this; }
    }

    public class DiContainer
    {
        // Object -> the container that injected it, so each object is injected once per container.
        private static readonly ConditionalWeakTable<object, DiContainer> Injected = new();

        private readonly List<ConcreteBinder> _bindings = new();
        private readonly Dictionary<Type, object> _singles = new();
        private readonly HashSet<Type> _constructing = new();
        private readonly DiContainer _parent;

        public DiContainer(DiContainer parent = null) { _parent = parent; }

        public ConcreteBinder Bind<TContract>() => Add(new[] { typeof(TContract) }, typeof(TContract));

        public ConcreteBinder BindInterfacesTo<T>() => Add(typeof(T).GetInterfaces(), typeof(T));

        public ConcreteBinder BindInterfacesAndSelfTo<T>() =>
            Add(typeof(T).GetInterfaces().Append(typeof(T)).ToArray(), typeof(T));

        public ConcreteBinder BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        private ConcreteBinder Add(Type[] contracts, Type concrete)
        {
            var binder = new ConcreteBinder(contracts, concrete);
            _bindings.Add(binder);
            return binder;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>
        /// Only explicit bindings resolve here: asking for List&lt;T&gt; throws unless
        /// List&lt;T&gt; itself is bound, whereas Zenject fills a List&lt;T&gt; with every matching
        /// binding.
        /// </summary>
        public object Resolve(Type type) => TryResolve(type) ?? throw Error("no binding for", type);

        private static Exception Error(string what, Type type) =>
            new InvalidOperationException($"Zenject: {what} {type.FullName}");

        // This container's first binding of the type, else the parent's; null when none.
        private object TryResolve(Type type)
        {
            if (type == typeof(DiContainer)) return this;
            // When several bindings list the type, the first one in binding order wins without
            // error; Zenject's Resolve throws on multiple matches.
            for (var c = this; c != null; c = c._parent)
                foreach (ConcreteBinder b in c._bindings)
                    if (Array.IndexOf(b.Contracts, type) >= 0) return c.GetInstance(b);
            return null;
        }

        private object GetInstance(ConcreteBinder b)
        {
            if (b.HasInstance)
            {
                Inject(b.Instance);
                return b.Instance;
            }
            if (b.Single && _singles.TryGetValue(b.Concrete, out object made)) return made;
            if (b.FromHierarchy)
                made = FindInScene(b.Concrete, b.IncludeInactive) ?? throw Error("no scene component", b.Concrete);
            else
            {
                if (!_constructing.Add(b.Concrete)) throw Error("constructor cycle at", b.Concrete);
                try { made = Construct(b.Concrete); }
                finally { _constructing.Remove(b.Concrete); }
            }
            // Stored before member injection, so field and method cycles get this same instance.
            if (b.Single) _singles[b.Concrete] = made;
            Inject(made);
            return made;
        }

        private static object FindInScene(Type type, bool includeInactive)
        {
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                foreach (Component c in root.GetComponentsInChildren<Component>(includeInactive))
                    if (c != null && type.IsInstanceOfType(c)) return c;
            return null;
        }

        private object Construct(Type type)
        {
            if (type.IsAbstract || typeof(Object).IsAssignableFrom(type)) throw Error("cannot construct", type);
            ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            return ctor == null ? Activator.CreateInstance(type) : ctor.Invoke(ResolveArgs(ctor));
        }

        private object[] ResolveArgs(MethodBase method) =>
            method.GetParameters().Select(p =>
                TryResolve(p.ParameterType) ?? (p.HasDefaultValue ? p.DefaultValue : Resolve(p.ParameterType))).ToArray();

        // [Inject] fields and properties, then [Inject] methods, base types first, private ones too.
        // An object is injected once by a given container.
        public void Inject(object target)
        {
            if (target == null || target is DiContainer) return;
            if (Injected.TryGetValue(target, out DiContainer by) && by == this) return;
            Injected.AddOrUpdate(target, this);

            var chain = new List<Type>();
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly;
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                    if (f.IsDefined(typeof(InjectAttribute))) f.SetValue(target, Resolve(f.FieldType));
                foreach (PropertyInfo p in t.GetProperties(flags))
                {
                    if (!p.IsDefined(typeof(InjectAttribute))) continue;
                    if (p.SetMethod != null) p.SetValue(target, Resolve(p.PropertyType));
                    else t.GetField($"<{p.Name}>k__BackingField", flags)?.SetValue(target, Resolve(p.PropertyType));
                }
            }
            foreach (Type t in chain)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.IsDefined(typeof(InjectAttribute))) m.Invoke(target, ResolveArgs(m));
        }

        // The clone is made inactive and injected (children too), then activated, so Awake sees its fields.
        public T InstantiatePrefabForComponent<T>(Object prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject source = prefab as GameObject ?? (prefab as Component)?.gameObject
                                ?? throw Error("not a prefab:", prefab?.GetType() ?? typeof(Object));
            bool wasActive = source.activeSelf;
            source.SetActive(false);
            GameObject clone;
            try { clone = Object.Instantiate(source, position, rotation, parent); }
            finally { source.SetActive(wasActive); }
            foreach (MonoBehaviour mb in clone.GetComponentsInChildren<MonoBehaviour>(true)) Inject(mb);
            clone.SetActive(wasActive);
            return clone.GetComponent<T>();
        }

        // ---- used by the contexts ----

        internal void InjectGameObject(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Inject(mb);
        }

        internal void ResolveNonLazy()
        {
            for (int i = 0; i < _bindings.Count; i++)
                if (_bindings[i].IsNonLazy) GetInstance(_bindings[i]);
        }

        // Distinct instances of this container's bindings that list T as a contract, in binding order.
        internal List<T> InstancesOf<T>()
        {
            var list = new List<T>();
            for (int i = 0; i < _bindings.Count; i++)
                if (Array.IndexOf(_bindings[i].Contracts, typeof(T)) >= 0 && GetInstance(_bindings[i]) is T item &&
                    !list.Any(x => ReferenceEquals(x, item)))
                    list.Add(item);
            return list;
        }
    }
}
