/*
 * Extends the online data service over DummyEntity with an asynchronous fetch of rules keyed by
 * string.
 */
using Quatetro.Domains;
using Echo.Services.Network;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Quatetro.Services.Network.Rules
{
    public interface IRulesService : IOnlineDataService<DummyEntity>
    {
        Task<Dictionary<string, Domains.Rules>> GetRulesCollection();
    }
}
