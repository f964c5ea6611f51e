// Stand-in for MvvmCross 6 JsonLocalization plugin (not served here): texts read from flat JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using MvvmCross.Localization;
using Newtonsoft.Json;

namespace MvvmCross.Plugin.JsonLocalization
{
    public interface IMvxTextProviderBuilder
    {
        void LoadResources(string whichLocalisationFolder);
    }

    /// <summary>
    /// Each ResourceFiles entry maps a type key (e.g. "LoginViewModel", "global") to a file name
    /// (e.g. "LoginViewModel", "Global"). Texts of type key T come from
    /// AppContext.BaseDirectory/rootFolder/File.json, a flat {"key": "text"} object; LoadResources(lang)
    /// overlays rootFolder/lang/File.json where present. Missing files are skipped.
    /// </summary>
    public abstract class MvxTextProviderBuilder : IMvxTextProviderBuilder
    {
        readonly string _generalNamespaceKey;
        readonly string _rootFolderForResources;
        readonly MvxJsonDictionaryTextProvider _textProvider = new MvxJsonDictionaryTextProvider();

        protected MvxTextProviderBuilder(string generalNamespaceKey, string rootFolderForResources)
        {
            _generalNamespaceKey = generalNamespaceKey;
            _rootFolderForResources = rootFolderForResources;
            LoadResources(string.Empty);
        }

        protected abstract IDictionary<string, string> ResourceFiles { get; }

        public IMvxTextProvider TextProvider => _textProvider;

        /// <summary>Reloads the default texts, then overlays the texts of the given language folder.</summary>
        public void LoadResources(string whichLocalisationFolder)
        {
            var root = Path.Combine(AppContext.BaseDirectory, _rootFolderForResources);
            var texts = new Dictionary<string, string>();
            foreach (var entry in ResourceFiles)
            {
                Read(texts, entry.Key, Path.Combine(root, entry.Value + ".json"));
                if (!string.IsNullOrEmpty(whichLocalisationFolder))
                    Read(texts, entry.Key, Path.Combine(root, whichLocalisationFolder, entry.Value + ".json"));
            }
            _textProvider.Replace(texts);
        }

        void Read(Dictionary<string, string> texts, string typeKey, string path)
        {
            if (!System.IO.File.Exists(path))
                return;
            Dictionary<string, string> entries;
            try { entries = JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(path)); }
            catch (JsonException e) { throw new InvalidDataException("Text resource " + path + " is not a flat JSON object of strings", e); }
            foreach (var entry in entries ?? new Dictionary<string, string>())
                texts[MvxJsonDictionaryTextProvider.Key(_generalNamespaceKey, typeKey, entry.Key)] = entry.Value;
        }
    }

    public class MvxJsonDictionaryTextProvider : IMvxTextProvider
    {
        volatile Dictionary<string, string> _texts = new Dictionary<string, string>();

        internal static string Key(string namespaceKey, string typeKey, string name) => namespaceKey + "|" + typeKey + "|" + name;

        internal void Replace(Dictionary<string, string> texts) => _texts = texts;

        public string GetText(string namespaceKey, string typeKey, string name)
            => _texts.TryGetValue(Key(namespaceKey, typeKey, name), out var text) ? text : name;
    }
}
