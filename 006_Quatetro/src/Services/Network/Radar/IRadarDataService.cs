/*
 * Contract to insert, read and clear lists of radar members, plus an awaitable call taking
 * latitude and longitude that returns no value.
 */
using Quatetro.Domains;
using Quatetro.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatetro.Services.Network.Radar
{
    public interface IRadarDataService
    {
        void InsertData(List<RadarMember> members);

        List<RadarMember> GetData();

        void RemoveData();

        Task GetRadarMembers(double lat, double lng);
    }
}
