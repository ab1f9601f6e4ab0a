// Stand-in for DryIoc, which no registry here serves: only the members this project calls,
// written from its callers, with the resolution rules they rely on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DryIoc
{
    public enum IfUnresolved
    {
        Throw,
        ReturnDefaultIfNotRegistered
    }

    public sealed class Reuse
    {
        public static readonly Reuse Singleton = new Reuse();
        public static readonly Reuse Transient = new Reuse();
    }

    public abstract class Factory
    {
    }

    public sealed class DelegateFactory : Factory
    {
        internal readonly Func<IResolver, object> FactoryDelegate;
        internal readonly Reuse Reuse;

        public DelegateFactory(Func<IResolver, object> factoryDelegate, Reuse reuse)
        {
            this.FactoryDelegate = factoryDelegate;
            this.Reuse = reuse;
        }
    }

    public interface IRegistrator
    {
        void Register(Type serviceType, Factory factory, object serviceKey = null);
    }

    public interface IResolver
    {
        object Resolve(Type serviceType, object serviceKey, IfUnresolved ifUnresolved);
    }

    public static class Registrator
    {
        public static void RegisterDelegate<TService>(this IRegistrator registrator, Func<IResolver, TService> factoryDelegate, Reuse reuse)
        {
            registrator.Register(typeof(TService), new DelegateFactory(r => factoryDelegate(r), reuse));
        }
    }

    public static class Resolver
    {
        public static T Resolve<T>(this IResolver resolver, IfUnresolved ifUnresolved = IfUnresolved.Throw)
        {
            return (T)resolver.Resolve(typeof(T), null, ifUnresolved);
        }

        public static T Resolve<T>(this IResolver resolver, object serviceKey, IfUnresolved ifUnresolved = IfUnresolved.Throw)
        {
            return (T)resolver.Resolve(typeof(T), serviceKey, ifUnresolved);
        }
    }

    public sealed class Container : IRegistrator, IResolver
    {
        private readonly List<(Type ServiceType, object ServiceKey, DelegateFactory Factory)> registrations = new List<(Type ServiceType, object ServiceKey, DelegateFactory Factory)>();
        private readonly Dictionary<DelegateFactory, object> singletons = new Dictionary<DelegateFactory, object>();

        /// <summary>
        /// Only DelegateFactory is accepted here: any other Factory fails the cast with
        /// InvalidCastException, whereas DryIoc also takes reflection-based factories. A repeated
        /// service key is stored silently in this stub, unlike DryIoc, which rejects it at
        /// registration; the stub fails only at resolve time, reporting the match count.
        /// </summary>
        public void Register(Type serviceType, Factory factory, object serviceKey = null)
        {
            this.registrations.Add((serviceType, serviceKey, (DelegateFactory)factory));
        }

        public object Resolve(Type serviceType, object serviceKey, IfUnresolved ifUnresolved)
        {
            var lazyOf = GenericArgument(serviceType, typeof(Lazy<>));
            if (lazyOf != null)
            {
                return MakeLazy(lazyOf, () => this.Resolve(lazyOf, serviceKey, IfUnresolved.Throw));
            }

            var itemType = serviceType.IsArray ? serviceType.GetElementType() : GenericArgument(serviceType, typeof(IEnumerable<>));
            if (itemType != null)
            {
                var itemLazyOf = GenericArgument(itemType, typeof(Lazy<>));
                var factories = this.RegistrationsOf(itemLazyOf ?? itemType).Select(registration => registration.Factory).ToList();
                var items = Array.CreateInstance(itemType, factories.Count);
                for (var i = 0; i < factories.Count; i++)
                {
                    var factory = factories[i];
                    items.SetValue(itemLazyOf == null ? this.Create(factory) : MakeLazy(itemLazyOf, () => this.Create(factory)), i);
                }

                return items;
            }

            var matches = this.RegistrationsOf(serviceType).Where(registration => Equals(registration.ServiceKey, serviceKey)).ToList();
            if (matches.Count == 1)
            {
                return this.Create(matches[0].Factory);
            }

            if (matches.Count == 0 && ifUnresolved == IfUnresolved.ReturnDefaultIfNotRegistered)
            {
                return null;
            }

            throw new InvalidOperationException($"Unable to resolve {serviceType.FullName} with service key {serviceKey ?? "null"}: {matches.Count} registrations match.");
        }

        private static Type GenericArgument(Type type, Type genericTypeDefinition)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == genericTypeDefinition ? type.GetGenericArguments()[0] : null;
        }

        private static object MakeLazy(Type valueType, Func<object> create)
        {
            return typeof(Container).GetMethod(nameof(TypedLazy), BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(valueType).Invoke(null, new object[] { create });
        }

        private static Lazy<T> TypedLazy<T>(Func<object> create)
        {
            return new Lazy<T>(() => (T)create());
        }

        private IEnumerable<(Type ServiceType, object ServiceKey, DelegateFactory Factory)> RegistrationsOf(Type serviceType)
        {
            return this.registrations.Where(registration => registration.ServiceType == serviceType);
        }

        private object Create(DelegateFactory factory)
        {
            // Any reuse other than Singleton builds a fresh instance per call. The stub offers
            // only Singleton and Transient, while DryIoc also has scoped reuses.
            if (factory.Reuse != Reuse.Singleton)
            {
                return factory.FactoryDelegate(this);
            }

            object instance;
            if (!this.singletons.TryGetValue(factory, out instance))
            {
                instance = factory.FactoryDelegate(this);
                this.singletons[factory] = instance;
            }

            return instance;
        }
    }
}
