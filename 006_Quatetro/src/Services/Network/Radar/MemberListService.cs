using System.Collections.Generic;
using System.Threading.Tasks;
using Quatetro.Domains;
using Quatetro.RadarWebService.WebService;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Radar
{
    /// <summary>
    /// The radar's members as a list: first those the last radar request stored, then further
    /// pages from "/radar/getradarmemberslist". Pages are not stored, so the radar keeps its own
    /// members.
    /// </summary>
    public class MemberListService : IMemberListService
    {
        readonly IRadarDataService m_RadarDataService;

        public MemberListService(IRadarDataService RadarDataService)
        {
            m_RadarDataService = RadarDataService;
        }

        public List<RadarMember> GetData()
        {
            return m_RadarDataService.GetData();
        }

        /// <summary>
        /// The members after the count already held, nearest first; empty at the end of the data.
        /// The position is the location picked for the radar filter if there is one, otherwise the
        /// user's last known position (the service falls back to the last saved one when neither
        /// is known). Throws RadarLoadException when the service gives no answer.
        /// </summary>
        public async Task<List<RadarMember>> GetMoreMembersList(int count)
        {
            string lat = Utils.Settings.UserLastLat ?? string.Empty;
            string lng = Utils.Settings.UserLastLong ?? string.Empty;
            if (Utils.Settings.RadarLatFilter != 0 || Utils.Settings.RadarLongFilter != 0)
            {
                lat = RadarDataService.Format(Utils.Settings.RadarLatFilter);
                lng = RadarDataService.Format(Utils.Settings.RadarLongFilter);
            }

            var response = await WebServiceMethods.GetRadarMemberList(
                Constants.BASE_URL,
                RadarDataService.UserId,
                RadarDataService.DeviceType,
                RadarDataService.DeviceId,
                lat,
                lng,
                count,
                RadarDataService.Locale,
                RadarDataService.Gender,
                RadarDataService.AgeRange);

            return RadarDataService.ReadMembers(response, true);
        }
    }
}
