using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Echo.Services.Network.Builder;
using Enigma.Services.Auth;
using Joker.ViewModels;
using Quatetro.ViewModels.Common;
using MvvmCross.ViewModels;

namespace Quatetro.ViewModels.Animals
{
    /// <summary>
    /// Shows the pedigree tree of an animal as a web page; the URL is signed into its query so the
    /// web view can load it as it is.
    /// </summary>
    public class PedigreeViewModel : BaseViewModel, IMvxViewModel<PedigreeViewModel.InitParameter>
    {
        /// <summary>
        /// Base URL and animal id, e.g. base/api/v2/animals/42/pedigree.
        /// </summary>
        private const string WD_PEDIGREE_URL = "{0}/api/v2/animals/{1}/pedigree";

        public class InitParameter : IInitParameter
        {
            public int Animal_ID { get; set; }
            public bool IsOwnAnimal { get; set; }
        }

        private readonly ISignService m_SignService;
        private readonly IRequestBuilderService m_Builder;

        public bool IsOwnAnimal { get; private set; }

        private string m_Url;
        public string Url
        {
            get { return m_Url; }
            set
            {
                m_Url = value;
                RaisePropertyChanged(() => Url);
            }
        }

        public PedigreeViewModel(ISignService signService, IRequestBuilderService builder)
        {
            m_SignService = signService;
            m_Builder = builder;
        }

        public void Prepare(InitParameter parameter)
        {
            IsOwnAnimal = parameter.IsOwnAnimal;
            var url = new Uri(String.Format(WD_PEDIGREE_URL, m_Builder.GetBaseUrl(), parameter.Animal_ID));
            Dictionary<string, object> pairs = m_SignService.Sign(url, "GET", new Dictionary<string, object>(), SigningType.QUERY_STRING);
            Url = string.Format("{0}?{1}", url, string.Join("&", pairs.Select(kvp => WebUtility.UrlEncode(kvp.Key) + "=" + WebUtility.UrlEncode(kvp.Value.ToString()))));
        }
    }
}
