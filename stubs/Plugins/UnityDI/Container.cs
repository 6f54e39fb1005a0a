// Stands in for UnityDI: the container, with instance, singleton and per-resolve registrations and property injection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityDI.Providers;

namespace UnityDI
{
    /// <summary>
    /// Keeps one provider per type and name pair, and a later registration replaces the earlier
    /// one; Resolve needs the exact pair, with a null name as its own key, and otherwise throws
    /// InvalidOperationException; BuildUp walks the type and its base types, resolving [Dependency]
    /// properties by declared type and name before calling OnInjected.
    /// </summary>
    public class Container : IFactoryContainer
    {
        private readonly Dictionary<(Type, string), IProviderWrapper> _providers = new Dictionary<(Type, string), IProviderWrapper>();

        public void RegisterInstance<T>(T instance, string name = null) where T : class
        {
            Register(name, new InstanceProvider<T>(instance));
        }

        public void RegisterSingleton<T>() where T : class, new()
        {
            RegisterSingleton<T, T>();
        }

        public void RegisterSingleton<TI, TImpl>(string name = null) where TI : class where TImpl : class, TI, new()
        {
            Register<TI>(name, new SingletonProvider<TI, TImpl>());
        }

        public void RegisterType<T>() where T : class, new()
        {
            RegisterType<T, T>();
        }

        public void RegisterType<TI, TImpl>(string name = null) where TI : class where TImpl : class, TI, new()
        {
            Register<TI>(name, new FactoryProvider<TI, TImpl>());
        }

        protected void Register<T>(string name, IObjectProvider<T> provider) where T : class
        {
            _providers[(typeof(T), name)] = new ProviderWrapper<T>(provider);
        }

        public T Resolve<T>(string name = null) where T : class
        {
            return (T)Resolve(typeof(T), name);
        }

        private object Resolve(Type type, string name)
        {
            IProviderWrapper provider;
            if (!_providers.TryGetValue((type, name), out provider))
            {
                throw new InvalidOperationException("Nothing is registered for " + type.FullName + (name == null ? "" : " named \"" + name + "\""));
            }
            return provider.GetObject(this);
        }

        // Fills every [Dependency] property, private setters and base classes' included, then tells an IDependent.
        public void BuildUp(object obj)
        {
            for (var type = obj.GetType(); type != null; type = type.BaseType)
            {
                foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var dependency = property.GetCustomAttribute<DependencyAttribute>(false);
                    if (dependency != null)
                    {
                        property.SetValue(obj, Resolve(property.PropertyType, dependency.Name));
                    }
                }
            }
            var dependent = obj as IDependent;
            if (dependent != null)
            {
                dependent.OnInjected();
            }
        }

        private class ProviderWrapper<T> : IProviderWrapper where T : class
        {
            private readonly IObjectProvider<T> _provider;

            public ProviderWrapper(IObjectProvider<T> provider)
            {
                _provider = provider;
            }

            public object GetObject(Container container)
            {
                return _provider.GetObject(container);
            }

            public void Dispose()
            {
                _provider.Dispose();
            }
        }
    }
}
