/*
 * Builds the localisation resource map from the app's own assembly, so each view-model gets a text
 * entry under its class name, plus one shared global entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;
using MvvmCross.Plugin.JsonLocalization;

namespace Joker.Utils
{
    public abstract class TextProviderBuilder : MvxTextProviderBuilder
    {
        protected abstract Type BaseAppType { get; }

        protected TextProviderBuilder(string generalNamespaceKey, string rootFolderForResources) : base(generalNamespaceKey, rootFolderForResources)
        {

        }

        protected override IDictionary<string, string> ResourceFiles
        {
            get
            {
                // ToDictionary throws if two such types share a class name in different
                // namespaces.
                var vmNames =
                    BaseAppType.GetTypeInfo().Assembly.CreatableTypes()
                               .Where(t => t.Name.EndsWith("ViewModel"))
                               .ToDictionary(t => t.Name, t => t.Name);

                // The "global" key is the one GlobalTextSource uses, and the class-name keys match
                // the GetType().Name that TextSource uses.
                vmNames["global"] = "Global";

                return vmNames;
            }
        }
    }
}
