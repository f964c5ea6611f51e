/*
 * Searches members by lists of phone numbers and email addresses. Search serializes the query to
 * JSON, gzips the UTF-8 bytes and encodes them in Base64. It then wraps the result with compressed
 * set to true. The nested QueryItem carries that body, turns off the repository and asks the
 * request builder for a POST to the path from QueryPath. Results are returned straight from the
 * typed Change call and are not cached; the service is built on OnlineDataService with no
 * repository.
 */
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Echo.Utils;
using Quatetro.Domains;
using Quatetro.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network.Builder;

namespace Quatetro.Services.Network.Contact
{
    public class ContactSearchDataService : OnlineDataService<Domains.Member>, IContactSearchDataService
    {
        public string m_Query;

        private const string BASE_URL = "contacts/search";





        public ImageDimension.DIM_Types ImageDim { get; set; }








        #region queryable



        public ContactSearchDataService(IMvxJsonRestClient restClient, IRequestBuilderService builder) : base(restClient, builder)
        {
            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }

        /// <summary>
        /// Null lists are left out of the JSON. With Phone = ["123"] and Email null, the query
        /// serializes as {"query":{"phone":["123"]}}. An empty list is not null and is still
        /// written as [].
        /// </summary>
        public class ContactSearchData
        {
            [JsonProperty("phone", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
            public List<string> Phone { get; set; }

            [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
            public List<string> Email { get; set; }
        }

        public class ContactSearchQuery
        {
            [JsonProperty("query")]
            public ContactSearchData Query { get; set; }
        }

        /// <summary>
        /// Query holds the Base64 text of the gzipped JSON, and Compressed defaults to true.
        /// </summary>
        public class CompressedContactSearchQuery
        {
            [JsonProperty("query")]
            public string Query { get; set; }

            [JsonProperty("compressed")]
            public bool Compressed { get; set; } = true;
        }

        public Task<List<Domains.Member>> Search(
            ContactSearchQuery              query
        )
        {
            // Passing this as the capability lets BuildRestRequest cast back to this service for
            // QueryPath. EntityData is null because a search targets no single member.
            var QueryItem           =   new QueryItem(this, CompressQueryData(query), null, ImageDim);

            // The typed Change returns the response deserialized as a list of members.
            return Change<List<Domains.Member>>(QueryItem, false);
        }

        public static CompressedContactSearchQuery CompressQueryData(
            ContactSearchQuery              queryData
        )
        {
            // JSON, then UTF-8 bytes, then gzip, then Base64, so the binary output can travel
            // inside a JSON string.
            var queryJson       =   JsonConvert.SerializeObject(queryData);
            var queryBytes      =   System.Text.Encoding.UTF8.GetBytes(queryJson);
            var compressed      =   "";

            using (var stream = new System.IO.MemoryStream())
            {
                // The inner using must close before ToArray, because GZipStream writes its last
                // block and trailer only when disposed. MemoryStream.ToArray still works after the
                // gzip stream has closed it.
                using (var zStream = new System.IO.Compression.GZipStream(stream, System.IO.Compression.CompressionMode.Compress))
                {
                    zStream.Write(queryBytes, 0, queryBytes.Length);
                }

                compressed      =   Convert.ToBase64String(stream.ToArray());
            }

            return new CompressedContactSearchQuery()
            {
                Query           =   compressed
            };
        }




        #endregion
        /// <summary>
        /// Change item for one search. It keeps the image dimension it was given and builds its own
        /// POST request instead of a path-based read.
        /// </summary>
        public class QueryItem : ChangeBase<Domains.Member>
        {
            ImageDimension.DIM_Types m_Dim;

            public QueryItem(
                ICapabilityType                 CapabilityType,
                object                          RequestData,
                Domains.Member                  EntityData,
                ImageDimension.DIM_Types        Dim
            ) : base(
                CapabilityType,
                RequestData,
                EntityData
            ) {

                // Search results are never read from or saved to a repository.
                UseRepository       =   false;

                m_Dim               =   Dim;
            }



            /// <summary>
            /// The path comes from the capability object cast to ContactSearchDataService. Any
            /// other capability type makes the cast yield null, and the call then throws
            /// NullReferenceException.
            /// </summary>
            public override MvvmCross.Plugin.Network.Rest.MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
            {
                //                build uri
                var path            =   (m_CapabilityType as ContactSearchDataService).QueryPath();


                // A null path becomes an empty string so the builder always gets a value. The
                // query travels as the body, so it is posted.
                return RequestBuilder.BuildRestRequest(
                    path ?? "",
                    RequestBuilderServiceCore.RequestTypes.Post,
                    m_RequestData
                );
            }
        }




        /// <summary>
        /// Both limit and offset are formatted from the literal 0, so the path is always
        /// "contacts/search?limit=0&amp;offset=0&amp;dim=" plus the ImageDim name.
        /// </summary>
        public string QueryPath()
        {
            var path        =
                    BASE_URL
                +   $@"?limit={0}&offset={0}"
                +   $@"&dim="+ImageDimension.Get_DimType_Name(ImageDim)
                ;

            return path;
        }



        bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
    }
}
