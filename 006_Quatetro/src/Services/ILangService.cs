namespace Quatetro.Services
{
    /// <summary>
    /// Localized texts, looked up by key in a text file of a namespace.
    /// </summary>
    public interface ILangService
    {
        /// <summary>
        /// Returns the text stored under entryKey in the given file.
        /// </summary>
        string GetText(string entryKey, string fileName = "global", string namespaceName = "Quatetro");
    }
}
