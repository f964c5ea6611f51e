// Stand-in for the app's backend (which can't be had): the radar web service, form posts under /radar/* (no OAuth; the user is the plain "userid").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class RadarEndpoints
    {
        public const double DefaultRadiusKm = 100;
        public const int ListPage = 10;

        public static void Map(WebApplication app)
        {
            // userid, devicetype, deviceid, latitude, longitude
            app.MapPost("/radar/savedevicelocation", (HttpRequest r, Store s) => Handle(r, s, (f, u) =>
            {
                if (!Position(f, out var lat, out var lng)) return Answer("0", "latitude and longitude required");
                Locate(u, lat, lng, f);
                return Answer("1", "Location saved");
            }));

            // userid, devicetype, deviceid, is_first_request, locale; optional geofence_radius (km), gender (M|F), agerange ("18-100"), latitude + longitude.
            // Members within the radius, nearest first; status "0" when there are none.
            app.MapPost("/radar/getradarmembers", (HttpRequest r, Store s) => Handle(r, s, (f, u) =>
            {
                u.Radar ??= new RadarPosition();
                u.Radar.Active = true;
                if (Position(f, out var lat, out var lng)) Locate(u, lat, lng, f);
                var radius = double.TryParse(Field(f, "geofence_radius"), NumberStyles.Float, CultureInfo.InvariantCulture, out var km) && km > 0 ? km : DefaultRadiusKm;
                var near = Around(s, u, f).Where(p => p.km <= radius).ToList();
                return near.Count == 0 ? Answer("0", "No members found", radius: radius)
                                       : Answer("1", near.Count + " members found", near.Select(p => Member(r, p.user, p.km)).ToList(), radius);
            }));

            // userid, devicetype, deviceid, offset (members already held), locale; optional gender, agerange, latitude + longitude.
            // The next 10 members by distance; status "3" when there are no more (or "0" when there are none at all).
            app.MapPost("/radar/getradarmemberslist", (HttpRequest r, Store s) => Handle(r, s, (f, u) =>
            {
                if (Position(f, out var lat, out var lng)) Locate(u, lat, lng, f);
                var offset = int.TryParse(Field(f, "offset"), out var o) ? Math.Max(0, o) : 0;
                var page = Around(s, u, f).Skip(offset).Take(ListPage).ToList();
                if (page.Count == 0) return offset == 0 ? Answer("0", "No members found") : Answer("3", "No more members");
                return Answer("1", page.Count + " members", page.Select(p => Member(r, p.user, p.km)).ToList());
            }));

            // userid: the user no longer shows on anyone's radar (until they use the radar again).
            app.MapPost("/radar/deactiveradar", (HttpRequest r, Store s) => Handle(r, s, (f, u) =>
            {
                u.Radar ??= new RadarPosition();
                u.Radar.Active = false;
                return Answer("1", "Radar deactivated");
            }));
        }

        private static async Task<IResult> Handle(HttpRequest r, Store s, Func<IReadOnlyDictionary<string, string>, User, IResult> work)
        {
            var f = await r.FieldsAsync();
            lock (s.Sync)
            {
                var u = int.TryParse(Field(f, "userid"), out var id) ? s.UserById(id) : null;
                return u == null ? Answer("2", "Unknown user") : work(f, u);
            }
        }

        // {"status":"1"|...,"msg":"...","Data":null,"members":[RadarMember]|null,"geofence_radius":"km"}
        private static IResult Answer(string status, string msg, object members = null, double radius = 0)
            => Results.Json(new { status, msg, Data = (string)null, members, geofence_radius = radius > 0 ? radius.ToString(CultureInfo.InvariantCulture) : null });

        private static string Field(IReadOnlyDictionary<string, string> f, string name) => f.TryGetValue(name, out var v) ? v : null;

        private static bool Position(IReadOnlyDictionary<string, string> f, out double lat, out double lng)
        {
            lng = 0;
            return double.TryParse(Field(f, "latitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(Field(f, "longitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out lng)
                && !(lat == 0 && lng == 0);
        }

        private static void Locate(User u, double lat, double lng, IReadOnlyDictionary<string, string> f)
        {
            u.Radar ??= new RadarPosition { City = u.Profile.City };
            u.Radar.Latitude = lat;
            u.Radar.Longitude = lng;
            u.Radar.DeviceId = Field(f, "deviceid") ?? u.Radar.DeviceId;
        }

        // Other located, active users matching the gender/age filters, by distance from the user's (just posted or saved) position.
        private static IEnumerable<(User user, double km)> Around(Store s, User me, IReadOnlyDictionary<string, string> f)
        {
            if (me.Radar == null || (me.Radar.Latitude == 0 && me.Radar.Longitude == 0)) return Enumerable.Empty<(User, double)>();
            var gender = (Field(f, "gender") ?? "").Trim().ToUpperInvariant();
            var ages = Regex.Matches(Field(f, "agerange") ?? "", @"\d+").Select(m => int.Parse(m.Value)).ToList();
            var now = Store.Now;
            return s.Users.Where(u => u.Id != me.Id && u.Radar != null && u.Radar.Active && !(u.Radar.Latitude == 0 && u.Radar.Longitude == 0))
                .Where(u => gender == "" || (gender == "M" && u.Profile.Gender == 1) || (gender == "F" && u.Profile.Gender == 2))
                .Where(u => ages.Count < 2 || (u.Profile.Birthday != 0 && Store.Age(u.Profile.Birthday, now) is var a && a >= ages[0] && a <= ages[1]))
                .Select(u => (u, km: Km(me.Radar.Latitude, me.Radar.Longitude, u.Radar.Latitude, u.Radar.Longitude)))
                .OrderBy(p => p.km).ThenBy(p => p.u.Id).ToList();
        }

        private static object Member(HttpRequest r, User u, double km) => new
        {
            userid = u.Id.ToString(CultureInfo.InvariantCulture), name = u.DisplayName, thumbnail = r.Url(u.Profile.Image),
            gender = u.Profile.Gender == 1 ? "M" : u.Profile.Gender == 2 ? "F" : "", city = u.Profile.City, current_city = u.Radar.City ?? u.Profile.City,
            coordinates = new { latitude = u.Radar.Latitude, longitude = u.Radar.Longitude }, distance = Math.Round(km, 3),
        };

        // Great-circle distance in km.
        public static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double R = 6371, dLat = (lat2 - lat1) * Math.PI / 180, dLng = (lng2 - lng1) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * R * Math.Asin(Math.Sqrt(a));
        }
    }
}
