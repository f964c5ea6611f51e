using System.Threading.Tasks;
using Quatetro.ViewModels.WebPdf;

namespace Quatetro.Services.Network.Download
{
    /// <summary>
    /// Downloads the rules PDFs and keeps them on the device.
    /// </summary>
    public interface IDownloadService
    {
        /// <summary>
        /// Starts the download of the item's file and returns its local file name.
        /// </summary>
        Task<string> DownloadFile(PdfContainer item);

        /// <summary>
        /// Local file name of a PDF with the given name and revision.
        /// </summary>
        string CombineFileName(string name, string rev);

        /// <summary>
        /// Whether the item's file is already on the device.
        /// </summary>
        bool FileExists(PdfContainer item);

        /// <summary>
        /// Sets the item the next download or update belongs to.
        /// </summary>
        void SetPdfContainer(PdfContainer item);

        /// <summary>
        /// Deletes the item's file and downloads it again; returns the file name, or an empty string
        /// when there was no file.
        /// </summary>
        Task<string> UpdateFile(PdfContainer item);
    }
}
