/*
 * Upload service contract over the online data service for UploadHost, exposing an ident, a URI
 * and a helper service alongside a multi-file upload that yields string pairs.
 */
using Quatetro.Domains;
using Echo.Services.Network;
using Quatetro.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatetro.Services.Network.Upload
{
    public interface IUploadService : IOnlineDataService<UploadHost>
    {
        string Ident { get; }
        string Uri { get; }
        IUploadHelperService HelperService { get; }
        /// <summary>
        /// Unlike the helper's UploadFile, takes no host argument.
        /// </summary>
        Task<List<Tuple<string, string>>> UploadFiles(List<string> files, MediaUploadViewModel.MediaTypes mediaType);

        event TypeEventHandler<bool> OnProcessing;
    }
}
