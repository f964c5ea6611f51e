/*
 * Decides which page the view shows for a result request. Prepare stores the source type and ID.
 * If the item is the viewer's own animal or the viewer passes a Premium role check, the view model
 * builds a results URL. That URL joins the request builder's base URL with a path segment picked
 * by the source type, and ISignService then signs it with query-string signing. Otherwise a
 * premium title is shown and the results stay hidden. ResultVisible and ResultVisibleInversed let
 * the view toggle between the two states, and OpenPremiumBenefits switches to a benefits URL.
 */
using System;
using Quatetro.ViewModels.Animals;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Echo.Entities;
using Enigma.Services.Auth;
using Joker.Job;
using Joker.Utils;
using Joker.ViewModels;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using Quatetro.Services.Network;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Timer = Quatetro.Utils.Timer;
using Echo.Services.Network.Builder;
using Quatetro.Domains;
using Quatetro.Services.Network.Member;
using Quatetro.ViewModels.Members;

namespace Quatetro.ViewModels.Results
{
    public class ResultViewModel : BaseJobPaginatedViewModel, IMvxViewModel<ResultViewModel.InitParameter>
    {
        public enum ResultSource
        {
            Animal = 1,
            Member = 2,
            Event = 3,
            Profil = 4
        }

        /// <summary>
        /// The format fills base URL, segment and ID; with Animal and ID 42 it gives
        /// "&lt;base&gt;/api/v2/animals/42/results".
        /// </summary>
        private const string WD_RESULT_URL = "{0}/api/v2/{1}/{2}/results";

        private string m_Url;
        public string Url
        {
            get
            {
                return m_Url;
            }
            set
            {
                m_Url = value;
                RaisePropertyChanged(() => Url);
            }
        }

        private bool m_ResultVisible;
        public bool ResultVisible
        {
            get
            {
                return m_ResultVisible;
            }
            set
            {
                m_ResultVisible = value;
                RaisePropertyChanged(() => ResultVisible);
                // The inverse flag stays in step only through this setter; setting
                // ResultVisibleInversed directly leaves ResultVisible unchanged.
                ResultVisibleInversed = !m_ResultVisible;
                RaisePropertyChanged(() => ResultVisibleInversed);
            }
        }

        /// <summary>
        /// This auto property raises no change of its own; the ResultVisible setter raises it.
        /// </summary>
        public bool ResultVisibleInversed
        {
            get;
            set;
        }

        public class InitParameter : IInitParameter
        {
            public int Source_ID { get; set; }
            public ResultSource Source { get; set; }
            public bool IsOwnAnimal { get; set; }

        }

        public ICommand OpenPremiumBenefitsCommand
        {
            get
            {
                return new MvxCommand(() => OpenPremiumBenefits());
            }
        }

        protected ISignService m_SignService;
        private int m_SourceId;
        private ResultSource m_Source;
        private bool m_IsOwnAnimal;
        protected IRequestBuilderService m_Builder;

        public ResultViewModel(ISignService signService, IRequestBuilderService builder)
        {
            m_SignService = signService;
            m_Builder = builder;
        }

        /// <summary>
        /// Visibility and URL are decided once, when Prepare runs; nothing here recomputes them
        /// later.
        /// </summary>
        public void Prepare(InitParameter parameter)
        {
            m_SourceId = parameter.Source_ID;
            m_Source = parameter.Source;
            m_IsOwnAnimal = parameter.IsOwnAnimal;

            CheckIfPremiumOrIsOwnAnimal();
        }

        private void CheckIfPremiumOrIsOwnAnimal()
        {
            // An own animal is always shown; for any other item the Premium role check decides.
            if (m_IsOwnAnimal || RoleHelper.CheckRole(Member.AccountTypes.Premium, true))
            {
                ResultVisible = true;
                Url = BuildUrl();
            }
            else
            {
                // In this branch Url is not assigned, so it keeps its earlier value, null on a
                // fresh instance.
                Title = TextSource.GetText("title_become_premium");
                ResultVisible = false;
            }
        }

        private string BuildUrl()
        {
            Uri url;
            // Only Animal and Member produce a URL; Event, Profil and any other value report
            // through OnError and return null, so Url becomes null.
            switch (m_Source)
            {
                case ResultSource.Animal:
                    url = new Uri(String.Format(WD_RESULT_URL, m_Builder.GetBaseUrl(), "animals", m_SourceId));
                    break;
                case ResultSource.Member:
                    url = new Uri(String.Format(WD_RESULT_URL, m_Builder.GetBaseUrl(), "users", m_SourceId));
                    break;
                case ResultSource.Event:
                    OnError(new NotImplementedException("ResultViewModel -> EVENT Typ in Enum ResultSource not implemented"));
                    return null;
                default:
                    OnError(new Exception("ResultViewModel -> unknown Typ in Enum ResultSource"));
                    return null;
            }
            // The request is signed with an empty parameter set, and Sign returns the pairs that
            // go into the query string.
            Dictionary<string, object> pairs = m_SignService.Sign(url, "GET", new Dictionary<string, object>(), SigningType.QUERY_STRING);
            return BuildUrlWithQueryString(url, pairs);
        }

        private String BuildUrlWithQueryString(Uri uri, Dictionary<string, object> param)
        {
            // Each key and value is URL-encoded and the pairs are joined with "&"; a value "a b"
            // becomes "a+b", and an empty dictionary leaves a bare trailing "?".
            return string.Format("{0}?{1}", uri, string.Join("&", param.Select(kvp => WebUtility.UrlEncode(kvp.Key) + "=" + WebUtility.UrlEncode(kvp.Value.ToString()))));
        }

        private void OpenPremiumBenefits()
        {
            // This replaces any signed results URL with the benefits page taken from the global
            // text source.
            Url = GlobalTextSource.GetText("url_wd_benefits");
            ResultVisible = true;
        }
    }
}
