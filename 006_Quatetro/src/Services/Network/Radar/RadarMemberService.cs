using System.Collections.Generic;
using Quatetro.Domains;

namespace Quatetro.Services.Network.Radar
{
    /// <summary>
    /// The radar's members: those the last radar request stored (see RadarDataService).
    /// </summary>
    public class RadarMemberService : IRadarMemberService
    {
        readonly IRadarDataService m_RadarDataService;

        public RadarMemberService(IRadarDataService RadarDataService)
        {
            m_RadarDataService = RadarDataService;
        }

        public List<RadarMember> GetData()
        {
            return m_RadarDataService.GetData();
        }
    }
}
