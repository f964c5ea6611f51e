// Stand-in for MvvmCross 6 (not served here): registering the creatable types of an assembly by convention.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>Public, non-abstract, non-generic classes with a public instance constructor.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            return types.Where(t => t.IsClass && t.IsVisible && !t.IsAbstract && !t.ContainsGenericParameters
                                    && t.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Length > 0);
        }

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
            => types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        /// <summary>One instance per implementation type, built on first resolve of any of its interfaces.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                if (pair.ServiceTypes.Count == 0)
                    continue;
                var implementation = pair.ImplementationType;
                var instance = new Lazy<object>(() => Mvx.IoCProvider.IoCConstruct(implementation));
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.IoCProvider.RegisterSingleton(serviceType, () => instance.Value);
            }
        }
    }
}
