// Stands in for UnityDI: the providers behind each kind of registration.
using UnityDI.Finders;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace UnityDI.Providers
{
    internal class InstanceProvider<T> : IObjectProvider<T> where T : class
    {
        private readonly T _instance;

        public InstanceProvider(T instance)
        {
            _instance = instance;
        }

        public T GetObject(Container container)
        {
            return _instance;
        }

        public void Dispose()
        {
        }
    }

    // One object, made and built up on the first Resolve.
    internal class SingletonProvider<TI, TImpl> : IObjectProvider<TI> where TI : class where TImpl : class, TI, new()
    {
        private TI _instance;

        public TI GetObject(Container container)
        {
            if (_instance == null)
            {
                _instance = new TImpl();
                container.BuildUp(_instance);
            }
            return _instance;
        }

        public void Dispose()
        {
            _instance = null;
        }
    }

    // A new object, built up, on each Resolve.
    internal class FactoryProvider<TI, TImpl> : IObjectProvider<TI> where TI : class where TImpl : class, TI, new()
    {
        public TI GetObject(Container container)
        {
            var obj = new TImpl();
            container.BuildUp(obj);
            return obj;
        }

        public void Dispose()
        {
        }
    }

    // The component T of the object at a scene path, kept in SceneDependentCache until it is cleared.
    internal class SceneObjectProvider<T> : IObjectProvider<T> where T : class
    {
        private readonly string _path;
        private readonly IGameObjectFinder _finder;

        public SceneObjectProvider(string path, IGameObjectFinder finder)
        {
            _path = path;
            _finder = finder;
        }

        public T GetObject(Container container)
        {
            object cached;
            // A cached component destroyed by a level load is looked up again.
            if (!SceneDependentCache.Objects.TryGetValue(this, out cached) || cached as Object == null)
            {
                var go = _finder.Find(_path);
                cached = go != null ? go.GetComponent<T>() : null;
                SceneDependentCache.Objects[this] = cached;
            }
            return (T)cached;
        }

        public void Dispose()
        {
            SceneDependentCache.Objects.Remove(this);
        }
    }
}
