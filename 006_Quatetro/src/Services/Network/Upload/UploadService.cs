/*
 * Uploads files by first fetching an upload host from utils/uploadhost, then handing the files,
 * that host and the media type to the helper service. Each host fetch also stores the host's Ident
 * and Uri on the service, so reads of those properties return the values from the most recent
 * fetch.
 */
using Echo;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Quatetro.ViewModels;
using MvvmCross.Plugin.Network.Rest;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Quatetro.ViewModels.MediaUploadViewModel;

namespace Quatetro.Services.Network.Upload
{
    public class UploadService : OnlineDataServiceWithGet<UploadHost>, IUploadService, IRequestable
    {
        public string Ident { get; private set; }

        public string Uri { get; private set; }

        public IUploadHelperService HelperService { get; private set; }

        public event TypeEventHandler<bool> OnProcessing;

        public UploadService(Echo.Services.Network.IMvxJsonRestClient restClient, IRequestBuilderService builder, IUploadHelperService helperService) : base(restClient, builder)
        {
            HelperService = helperService;
        }

        public class UploadHostQueryItem : Echo.Services.Network.QueryData.QueryItem_ByID<UploadHost>
        {
            /// <summary>
            /// Uses ID 0, since ResourcePath returns the same path for any ID.
            /// </summary>
            public UploadHostQueryItem(ICapabilityType capabilityType) : base(capabilityType as IRequestable, 0) { }

            public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
            {
                return base.BuildRestRequest(RequestBuilder);
            }
        }

        public async Task<UploadHost> GetUploadHost()
        {
            UploadHost result = await Get(new UploadHostQueryItem(this), true);
            Ident = result.Ident;
            Uri = result.Uri;
            return result;
        }

        public string ResourcePath(int id)
        {
            return "utils/uploadhost";
        }

        public async Task<List<Tuple<string, string>>> UploadFiles(List<string> files, MediaTypes mediaType)
        {
            // Processing is signalled as started before the host request, so listeners hear it
            // even if that request then fails.
            OnProcessing?.Invoke(this, new TypeEventArgs<bool>(true));
            UploadHost uploadHost = await GetUploadHost();
            return await HelperService.UploadFile(files, uploadHost, mediaType);
        }
    }
}
