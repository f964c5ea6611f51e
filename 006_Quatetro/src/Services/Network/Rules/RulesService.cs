using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;

namespace Quatetro.Services.Network.Rules
{
    /// <summary>
    /// The rule books on offer, keyed by discipline ("ipo", "agility", "mondioring",
    /// "obedience"), from GET "rules". They are not stored; the view model compares their
    /// revisions with the downloaded files.
    /// </summary>
    public class RulesService : OnlineDataService<DummyEntity>, IRulesService, INetworkable
    {
        const string BASE_URL = "rules";

        public RulesService(IMvxJsonRestClient restClient, IRequestBuilderService builder)
            : base(restClient, builder)
        {
        }

        /// <summary>
        /// Null when the server cannot be reached; other failures are thrown.
        /// </summary>
        public Task<Dictionary<string, Domains.Rules>> GetRulesCollection()
        {
            return Task.Run(() =>
            {
                if (!ShouldRequest())
                    return null;

                var resetEvent = new AutoResetEvent(false);
                Exception task_ex = null;
                Dictionary<string, Domains.Rules> task_result = null;

                var request = m_RequestBuilder.BuildRestRequest(BASE_URL, RequestBuilderServiceCore.RequestTypes.Get);
                m_RestClient.MakeRequestFor<Dictionary<string, Domains.Rules>>(request, response =>
                {
                    task_result = response.Result;
                    resetEvent.Set();
                },
                ex =>
                {
                    // Network failures become null (HandleException returns null for them).
                    task_ex = HandleException(ex, true);
                    resetEvent.Set();
                });

                resetEvent.WaitOne();

                if (task_ex != null)
                    throw task_ex;

                return task_result;
            });
        }
    }
}
