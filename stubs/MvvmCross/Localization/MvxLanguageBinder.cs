// Stand-in for MvvmCross 6 (not served here): localized texts looked up by namespace, type and key.
using System;

namespace MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        /// <summary>The text for the key, or the key itself when there is none.</summary>
        string GetText(string namespaceKey, string typeKey, string name);
    }

    /// <summary>
    /// Only GetText(string) on purpose: the code's GetText(key, Dictionary) calls must bind to
    /// Joker.Utils.LanguageExtensions.
    /// </summary>
    public interface IMvxLanguageBinder
    {
        string GetText(string entryKey);
    }

    /// <summary>Reads from the IMvxTextProvider registered in IoC.</summary>
    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        readonly string _namespaceName;
        readonly string _typeName;

        public MvxLanguageBinder(string namespaceName = null, string typeName = null)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        public string GetText(string entryKey)
        {
            if (!Mvx.IoCProvider.TryResolve<IMvxTextProvider>(out var provider))
                throw new InvalidOperationException("No IMvxTextProvider is registered");
            return provider.GetText(_namespaceName, _typeName, entryKey);
        }
    }
}
