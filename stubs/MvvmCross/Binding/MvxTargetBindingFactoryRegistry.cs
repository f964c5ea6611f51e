// Stand-in for MvvmCross 6 (not served here): the custom target bindings a setup registers, kept by view type and property.
using System;
using System.Collections.Generic;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TView>(string customName, Func<TView, object> creator) where TView : class;
    }

    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        public readonly Dictionary<(Type, string), Func<object, object>> Factories = new Dictionary<(Type, string), Func<object, object>>();

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, object> creator) where TView : class
            => Factories[(typeof(TView), customName)] = view => creator((TView)view);
    }
}
