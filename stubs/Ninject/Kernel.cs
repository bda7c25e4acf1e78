// Stand-in for Ninject (dependency injection): StandardKernel with modules, Bind<T>() To<T>/ToSelf/
// ToMethod, InSingletonScope, Named, Get<T>([name]), Inject(obj),
// [Inject] properties and fields, [Optional] parameters, IInitializable.
// A request for a type with no binding makes a new instance of it when it is a concrete class
// (self-binding), an array gets every binding of its element type, and an unresolvable [Optional]
// parameter gets null. A constructor is chosen by the most parameters the kernel can resolve. After a
// new instance is built (or given to Inject), its [Inject] members are set and
// IInitializable.Initialize runs, once per object. A UnityEngine.Component type is built as a
// component on a new GameObject named after the type (kept across scene loads), as `new` cannot make one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Ninject.Activation;
using Ninject.Modules;
using Ninject.Syntax;

namespace Ninject
{
    /// <summary>Marks a property or field that the kernel sets after building the object.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
    public class InjectAttribute : Attribute { }

    /// <summary>Marks a parameter or member that is left null (or empty) when it cannot be resolved.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public class OptionalAttribute : Attribute { }

    /// <summary>Called by the kernel once the object is built and injected.</summary>
    public interface IInitializable
    {
        void Initialize();
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
    }

    public interface IKernel
    {
        BindingBuilder<T> Bind<T>();
        T Get<T>();
        T Get<T>(string name);
        void Inject(object instance);
    }

    public class StandardKernel : IKernel
    {
        private readonly List<Binding> bindings = new List<Binding>();
        private readonly ConditionalWeakTable<object, object> activated = new ConditionalWeakTable<object, object>();

        public StandardKernel(params INinjectModule[] modules)
        {
            Load(modules);
        }

        public void Load(params INinjectModule[] modules)
        {
            foreach (var module in modules) module.OnLoad(this);
        }

        public BindingBuilder<T> Bind<T>()
        {
            var binding = new Binding(typeof(T));
            bindings.Add(binding);
            return new BindingBuilder<T>(binding);
        }

        public T Get<T>() => (T)Get(typeof(T));
        public T Get<T>(string name) => (T)Get(typeof(T), name);

        public object Get(Type service, string name = null)
        {
            if (TryResolve(service, name, out object value)) return value;
            throw new ActivationException($"Error activating {service.Name}{(name == null ? "" : $" named \"{name}\"")}: no matching bindings are available, and the type is not self-bindable.");
        }

        private IEnumerable<Binding> Matching(Type service, string name) =>
            bindings.Where(b => b.Service == service && (name == null || b.Name == name));

        private static bool SelfBindable(Type t) =>
            t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t);

        private bool CanResolve(Type service, string name = null) =>
            Matching(service, name).Any() || name == null && (service.IsArray || service == typeof(IKernel) || SelfBindable(service));

        private bool TryResolve(Type service, string name, out object value)
        {
            var binding = Matching(service, name).LastOrDefault();
            if (binding != null) { value = Activate(binding); return true; }
            if (name == null && service == typeof(IKernel)) { value = this; return true; }
            if (name == null && service.IsArray)
            {
                var elementType = service.GetElementType();
                var items = Matching(elementType, null).Select(Activate).ToArray();
                var array = Array.CreateInstance(elementType, items.Length);
                Array.Copy(items, array, items.Length);
                value = array;
                return true;
            }
            if (name == null && SelfBindable(service)) { value = Create(service); return true; }
            value = null;
            return false;
        }

        private object Activate(Binding binding)
        {
            if (binding.Singleton && binding.HasInstance) return binding.Instance;
            object value;
            switch (binding.Kind)
            {
                case BindingKind.Method:
                    value = binding.Method(new Context(this));
                    if (value != null) InjectMembers(value);
                    break;
                default: value = Create(binding.Implementation ?? binding.Service); break;
            }
            if (binding.Singleton) { binding.Instance = value; binding.HasInstance = true; }
            return value;
        }

        /// <summary>Builds an instance by the constructor with the most resolvable parameters, then injects it.</summary>
        private object Create(Type type)
        {
            if (typeof(UnityEngine.Component).IsAssignableFrom(type))
            {
                var go = new UnityEngine.GameObject(type.Name);
                UnityEngine.Object.DontDestroyOnLoad(go);
                var component = go.AddComponent(type);
                InjectMembers(component);
                return component;
            }
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
            if (ctors.Length == 0) ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
            ConstructorInfo best = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)));
            if (best == null)
            {
                int bestScore = -1;
                foreach (var c in ctors)
                {
                    var ps = c.GetParameters();
                    if (!ps.All(Resolvable)) continue;
                    if (ps.Length > bestScore) { best = c; bestScore = ps.Length; }
                }
            }
            if (best == null)
                throw new ActivationException($"Error activating {type.Name}: no constructor whose parameters can all be resolved.");
            var args = best.GetParameters().Select(ResolveParameter).ToArray();
            var instance = best.Invoke(args);
            InjectMembers(instance);
            return instance;
        }

        private bool Resolvable(ParameterInfo p) =>
            p.IsDefined(typeof(OptionalAttribute)) || p.HasDefaultValue || CanResolve(p.ParameterType);

        private object ResolveParameter(ParameterInfo p)
        {
            if (TryResolve(p.ParameterType, null, out object value)) return value;
            if (p.HasDefaultValue) return p.DefaultValue;
            return null;
        }

        public void Inject(object instance)
        {
            if (instance != null) InjectMembers(instance);
        }

        private void InjectMembers(object instance)
        {
            if (activated.TryGetValue(instance, out _)) return;
            activated.Add(instance, null);
            for (var t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var p in t.GetProperties(flags))
                    if (p.IsDefined(typeof(InjectAttribute)) && p.GetSetMethod(true) != null)
                        p.SetValue(instance, ResolveMember(p.PropertyType, p));
                foreach (var f in t.GetFields(flags))
                    if (f.IsDefined(typeof(InjectAttribute)))
                        f.SetValue(instance, ResolveMember(f.FieldType, f));
            }
            if (instance is IInitializable initializable) initializable.Initialize();
        }

        private object ResolveMember(Type type, MemberInfo member)
        {
            if (TryResolve(type, null, out object value)) return value;
            if (member.IsDefined(typeof(OptionalAttribute))) return null;
            throw new ActivationException($"Error activating {type.Name} for {member.DeclaringType.Name}.{member.Name}: no matching bindings are available.");
        }
    }

    internal enum BindingKind { Type, Method }

    /// <summary>One binding of a service.</summary>
    public class Binding
    {
        internal readonly Type Service;
        internal BindingKind Kind;
        internal Type Implementation;
        internal Func<IContext, object> Method;
        internal string Name;
        internal bool Singleton, HasInstance;
        internal object Instance;

        internal Binding(Type service) { Service = service; }
    }
}

namespace Ninject.Syntax
{
    /// <summary>The fluent syntax of Bind&lt;T&gt;().</summary>
    public class BindingBuilder<T>
    {
        private readonly Binding binding;

        internal BindingBuilder(Binding binding) { this.binding = binding; }

        public BindingBuilder<T> To<TImplementation>() where TImplementation : T
        {
            binding.Kind = BindingKind.Type;
            binding.Implementation = typeof(TImplementation);
            return this;
        }

        public BindingBuilder<T> ToSelf()
        {
            binding.Kind = BindingKind.Type;
            binding.Implementation = typeof(T);
            return this;
        }

        public BindingBuilder<T> ToMethod(Func<IContext, T> method)
        {
            binding.Kind = BindingKind.Method;
            binding.Method = ctx => method(ctx);
            return this;
        }

        public BindingBuilder<T> InSingletonScope() { binding.Singleton = true; return this; }

        public BindingBuilder<T> Named(string name) { binding.Name = name; return this; }
    }
}

namespace Ninject.Activation
{
    /// <summary>What a ToMethod binding is called with.</summary>
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    internal class Context : IContext
    {
        public IKernel Kernel { get; }

        internal Context(IKernel kernel) { Kernel = kernel; }
    }
}

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        void OnLoad(IKernel kernel);
    }

    /// <summary>A set of bindings; Load() is called when the module is loaded into a kernel.</summary>
    public abstract class NinjectModule : INinjectModule
    {
        public IKernel Kernel { get; private set; }

        public void OnLoad(IKernel kernel)
        {
            Kernel = kernel;
            Load();
        }

        public abstract void Load();

        protected BindingBuilder<T> Bind<T>() => Kernel.Bind<T>();
    }
}
