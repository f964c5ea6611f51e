// Stand-in for MvvmCross 6 IoC (not served here): a container with constructor injection,
// registered types, singletons and lazy singletons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve(Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        bool TryResolve(Type type, out object resolved);
        T GetSingleton<T>() where T : class;
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void RegisterType(Type from, Type to);
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton(Type type, Func<object> constructor);
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        private readonly object _lock = new object();

        public bool CanResolve(Type type)
        {
            lock (_lock) return _factories.ContainsKey(type);
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_lock)
            {
                // An unregistered type throws InvalidOperationException in this stub, where
                // MvvmCross throws MvxIoCResolveException.
                if (!_factories.TryGetValue(type, out factory))
                    throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            }
            return factory();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = CanResolve(typeof(T)) ? Resolve<T>() : null;
            return resolved != null;
        }

        public bool TryResolve(Type type, out object resolved)
        {
            resolved = CanResolve(type) ? Resolve(type) : null;
            return resolved != null;
        }

        public T GetSingleton<T>() where T : class => Resolve<T>();

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        public object IoCConstruct(Type type)
        {
            var ctor = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType)))
                ?? throw new InvalidOperationException("No constructor of " + type.FullName + " can be satisfied");
            var args = ctor.GetParameters()
                .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();
            return ctor.Invoke(args);
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => RegisterType(typeof(TFrom), typeof(TTo));

        public void RegisterType(Type from, Type to)
        {
            lock (_lock) _factories[from] = () => IoCConstruct(to);
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
        {
            lock (_lock) _factories[typeof(TInterface)] = () => theObject;
        }

        public void RegisterSingleton(Type type, Func<object> constructor)
        {
            var lazy = new Lazy<object>(constructor);
            lock (_lock) _factories[type] = () => lazy.Value;
        }
    }

    public static class MvxIoCExtensions
    {
        public static TInterface ConstructAndRegisterSingleton<TInterface, TType>(this IMvxIoCProvider ioc)
            where TInterface : class where TType : class, TInterface
        {
            var instance = (TInterface)ioc.IoCConstruct(typeof(TType));
            ioc.RegisterSingleton(instance);
            return instance;
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>(this IMvxIoCProvider ioc)
            where TInterface : class where TType : class, TInterface
            => ioc.RegisterSingleton(typeof(TInterface), () => ioc.IoCConstruct(typeof(TType)));
    }
}
