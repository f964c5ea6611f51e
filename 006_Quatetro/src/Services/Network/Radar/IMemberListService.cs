/*
 * Contract for reading radar members synchronously and fetching a further batch asynchronously by
 * count.
 */
using Quatetro.Domains;
using Quatetro.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatetro.Services.Network.Radar
{
    public interface IMemberListService
    {
        List<RadarMember> GetData();

        Task<List<RadarMember>> GetMoreMembersList(int count);
    }
}
