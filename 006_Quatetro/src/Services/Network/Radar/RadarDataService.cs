using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Echo;
using MvvmCross;
using Newtonsoft.Json.Linq;
using Quatetro.Domains;
using Quatetro.RadarWebService.ResponseModel;
using Quatetro.RadarWebService.WebService;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;

namespace Quatetro.Services.Network.Radar
{
    /// <summary>
    /// Members around the user from the radar web service (Constants.BASE_URL + "/radar/..."),
    /// kept in the RadarMember collection of the local database, with their coordinates as
    /// references. The radar and the members list read them through IRadarMemberService and
    /// IMemberListService.
    /// </summary>
    public class RadarDataService : IRadarDataService
    {
        /// <summary>
        /// Answer status of the radar web service.
        /// </summary>
        public const string STATUS_OK = "1";
        public const string STATUS_NO_MEMBERS = "0";
        public const string STATUS_NO_NEW_MEMBERS = "3";

        static readonly object s_Sync = new object();

        public void InsertData(List<RadarMember> members)
        {
            if (members == null)
                return;

            lock (s_Sync)
            {
                var db = DBHelper.Connection;
                var coordinates = db.GetCollection<LatLong>();
                var collection = db.GetCollection<RadarMember>();
                foreach (var member in members)
                {
                    // New entries get local ids; the coordinates are stored first, since the member
                    // refers to them.
                    if (member.Coordinates != null)
                    {
                        member.Coordinates.ID = 0;
                        coordinates.Insert(member.Coordinates);
                    }
                    member.ID = 0;
                    collection.Insert(member);
                }
            }
        }

        public List<RadarMember> GetData()
        {
            lock (s_Sync)
            {
                return DBHelper.Connection.GetCollection<RadarMember>()
                    .Include(m => m.Coordinates)
                    .FindAll()
                    .OrderBy(m => m.ID)
                    .ToList();
            }
        }

        public void RemoveData()
        {
            lock (s_Sync)
            {
                var db = DBHelper.Connection;
                db.GetCollection<RadarMember>().DeleteAll();
                db.GetCollection<LatLong>().DeleteAll();
            }
        }

        /// <summary>
        /// POST "/radar/getradarmembers" with the user's position and the radar filters. Members
        /// found replace the stored ones. Throws MemberNotFoundException when there are none (the
        /// stored ones are removed), NewMemberNotFoundException when there are no new ones, and
        /// RadarLoadException when the service gives no answer or another status.
        /// </summary>
        public async Task GetRadarMembers(double lat, double lng)
        {
            var response = await WebServiceMethods.GetRadarMembers(
                Constants.BASE_URL,
                UserId,
                DeviceType,
                DeviceId,
                Format(lat),
                Format(lng),
                Utils.Settings.IsFirstRequest.ToString(CultureInfo.InvariantCulture),
                Locale,
                "",
                Gender,
                AgeRange);

            var members = ReadMembers(response, false);

            RemoveData();
            InsertData(members);

            // The next request is no longer the first one after a (re)login.
            Utils.Settings.IsFirstRequest = 0;
        }

        #region Shared with MemberListService

        internal static string UserId => Enigma.Helpers.Settings.UserId.ToString(CultureInfo.InvariantCulture);

        internal static string DeviceType => Constants.DeviceType ?? string.Empty;

        internal static string DeviceId => Utils.Settings.DeviceToken ?? string.Empty;

        internal static string Locale => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        /// <summary>
        /// "M", "F" or empty (no filter).
        /// </summary>
        internal static string Gender => Utils.Settings.RadarGenderFilter ?? string.Empty;

        /// <summary>
        /// For example "18-100".
        /// </summary>
        internal static string AgeRange => $"{Utils.Settings.RadarMinAge}-{Utils.Settings.RadarMaxAge}";

        internal static string Format(double value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// The members of a successful answer. For the list (ForList), the end of the data ("no
        /// members" or "no more members") is an empty list instead of an exception.
        /// </summary>
        internal static List<RadarMember> ReadMembers(CommonResponseModel response, bool ForList)
        {
            if (response == null)
                throw new RadarLoadException(Text("error_connection_failure", "global"));

            var status = response.status?.Trim();

            if (status == STATUS_OK)
                return ParseMembers(response.members);

            if (status == STATUS_NO_MEMBERS || status == STATUS_NO_NEW_MEMBERS)
            {
                if (ForList)
                    return new List<RadarMember>();

                var message = !string.IsNullOrEmpty(response.msg) ? response.msg : Text("no_members", "RadarViewModel");
                if (status == STATUS_NO_MEMBERS)
                    throw new MemberNotFoundException(message);
                throw new NewMemberNotFoundException(message);
            }

            throw new RadarLoadException(!string.IsNullOrEmpty(response.msg) ? response.msg : $"Radar service answered status {status}");
        }

        /// <summary>
        /// "members" is kept as raw JSON by the response model.
        /// </summary>
        internal static List<RadarMember> ParseMembers(object members)
        {
            return members == null ? new List<RadarMember>() : JToken.FromObject(members).ToObject<List<RadarMember>>();
        }

        private static string Text(string key, string file)
        {
            return Mvx.IoCProvider.Resolve<ILangService>().GetText(key, file, "Quatetro");
        }

        #endregion
    }
}
