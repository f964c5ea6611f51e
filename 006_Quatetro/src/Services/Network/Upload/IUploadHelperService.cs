/*
 * Contract for uploading file paths to an UploadHost for a given media type, yielding string
 * pairs, and raising events on finish, per-file success or error, progress and processing state.
 */
using Quatetro.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatetro.Services.Network.Upload
{
    public interface IUploadHelperService
    {
        Task<List<Tuple<string, string>>> UploadFile(List<string> files, UploadHost host, MediaUploadViewModel.MediaTypes mediaType);

        event ResultEventHandler<Tuple<string, string>> OnFinished;
        event TypeEventHandler<IdentJsonResult> OnFileSuccess;
        event TypeEventHandler<IdentJsonResult> OnFileError;
        event ProgressEventHandler OnProgress;
        event TypeEventHandler<bool> OnProcessing;
    }
}
