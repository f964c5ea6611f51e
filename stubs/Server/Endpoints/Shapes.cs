// Stand-in for the app's backend (which can't be had): the JSON of each entity, named as the client's [JsonProperty] names (006_Quatetro/src/Domains).
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class Shapes
    {
        public const string SystemLogo = "/media/system/logo.png", VideoThumbnail = "/media/videos/thumb.jpg";

        // Member; street, phones and e-mail only for the member and their contacts. full=false gives the short form (lists).
        public static object Member(Store s, HttpRequest r, User u, int viewer, bool full = true)
        {
            var p = u.Profile;
            var rel = s.Relationship(viewer, u.Id);
            if (!full) return new { id = u.Id, name = u.DisplayName, thumbnail = r.Url(p.Image), role = u.Role, city = p.City, country = p.Country, relationship = rel };
            var close = viewer == u.Id || rel == 4;
            var results = s.Seed.Events.SelectMany(e => e.Results).Where(x => x.UserId == u.Id).Select(x => new { id = x.Id }).ToList();
            return new
            {
                id = u.Id, name = u.DisplayName, thumbnail = r.Url(p.Image), has_results = results.Count > 0, role = u.Role,
                street = close ? p.Street : null, zipcode = p.Zipcode, city = p.City, country = p.Country,
                phone = close ? p.Phone : null, mobile_phone = close ? p.MobilePhone : null, email = close ? p.Email : null,
                homepage = p.Homepage, created_at = p.CreatedAt, gender_type = p.Gender, birthday_at = p.Birthday,
                breed = p.Kennel, breed_homepage = p.KennelHomepage, race_experience = p.RaceExperience, club = p.Club,
                federation = p.Federation, quote = p.Quote, job = p.Job, company = p.Company, industry = p.Industry,
                position = p.Position, relationship = rel, results,
            };
        }

        public static object Contact(HttpRequest r, User u, int change = 0)
            => new { id = u.Id, name = u.DisplayName, thumbnail = r.Url(u.Profile.Image), role = u.Role, change };

        public static object Animal(Store s, HttpRequest r, AnimalSeed a, int viewer) => new
        {
            id = a.Id, name = a.Name, thumbnail = r.Url(a.Image), description = a.Description, gender_type = a.Gender,
            birthday_at = a.Birthday, deathday_at = a.Deathday, chip_number = a.ChipNumber, pedigree_number = a.PedigreeNumber,
            pedigree_number_2 = a.PedigreeNumber2, pedigree_association = a.PedigreeAssociation, pedigree_association_id = a.PedigreeAssociationId,
            pedigree_um_association = a.PedigreeUmAssociation, pedigree_um_association_id = a.PedigreeUmAssociationId,
            breed_org = a.BreedOrg ?? "", breed_um_org = a.BreedUmOrg ?? "", result = a.Result, show_score = a.ShowScore,
            working_certificate = a.WorkingCertificate, health_results = a.HealthResults, height = a.Height, weight = a.Weight,
            has_results = s.Seed.Events.Any(e => e.Results.Any(x => x.AnimalId == a.Id)), is_favorite = s.FavAnimals(viewer).Contains(a.Id),
            image_count = a.Images.Count, father_id = a.FatherId, mother_id = a.MotherId, race = a.Race,
        };

        public static object Image(HttpRequest r, MediaSeed m)
            => new { id = m.Id, src = r.Url(m.Src), created_at = m.CreatedAt, description = m.Description };

        public static object Video(HttpRequest r, MediaSeed m, int position)
            => new { src = r.Url(m.Src), thumbnail = r.Url(m.Thumbnail), description = m.Description, has_audio = m.HasAudio, is_premium = m.IsPremium, position };

        public static object Album(HttpRequest r, AlbumSeed a) => new
        {
            id = a.Id, name = a.Name, owner_id = a.Owner, created_at = a.CreatedAt, image_count = a.Images.Count,
            thumbnail = r.Url(a.Images.FirstOrDefault()?.Src),
        };

        public static object Breed(Store s, HttpRequest r, BreedSeed b, int viewer) => new
        {
            id = b.Id, name = b.Name, description = b.Description, street = b.Street, zipcode = b.Zipcode, city = b.City, country = b.Country,
            latitude = b.Latitude, longitude = b.Longitude, phone = b.Phone, mobile_phone = b.MobilePhone, email = b.Email, homepage = b.Homepage,
            mating_at = b.MatingAt, litter_at = b.LitterAt, litter_count = b.LitterCount, breeder_id = b.BreederId, father_id = b.FatherId,
            mother_id = b.MotherId, is_favorite = s.FavBreeds(viewer).Contains(b.Id),
        };

        public static object Planning(Store s, HttpRequest r, BreedSeed b, int viewer) => new
        {
            id = b.Id, name = b.Name, street = b.Street, zipcode = b.Zipcode, city = b.City, country = b.Country, latitude = b.Latitude,
            longitude = b.Longitude, phone = b.Phone, mobile_phone = b.MobilePhone, email = b.Email, homepage = b.Homepage, breed_id = b.BreedId,
            breeder_id = b.BreederId, father_id = b.FatherId, mother_id = b.MotherId, breed_um_org = b.BreedUmOrg ?? "", breed_org = b.BreedOrg ?? "",
            is_favorite = b.BreedId != 0 && s.FavBreeds(viewer).Contains(b.BreedId), description = b.Description,
            mating_at = b.MatingAt, litter_at = b.LitterAt,
        };

        public static object Result(Store s, ResultSeed x) => new
        {
            id = x.Id, rank = x.Rank, animal_name = s.Animal(x.AnimalId)?.Name, user_name = s.UserById(x.UserId)?.DisplayName,
            a = x.A, b = x.B, c = x.C, total = x.A + x.B + x.C, note = x.Note,
        };

        // Event has no [JsonProperty]: the client maps it by C# property name.
        public static object Event(Store s, EventSeed e, bool withResults) => new
        {
            ID = e.Id, Name = e.Name, Participants = e.Participants, Class = e.Class, Location = e.Location, StartsAt = e.StartsAt,
            FinishesAt = e.FinishesAt, Results = withResults ? e.Results.OrderBy(x => x.Rank).Select(x => Result(s, x)).ToList() : null,
        };

        public static object Message(Store s, HttpRequest r, Mail m)
        {
            var sender = s.UserById(m.SenderId);
            var receiver = s.UserById(m.Mailbox == 1 ? m.Owner : m.RecipientIds.FirstOrDefault());
            return new
            {
                id = m.Id, created_at = m.CreatedAt, subject = m.Subject, body = m.Body, is_read = m.IsRead, message_type = m.Type,
                message_ref_id = m.RefId, mailbox_type = m.Mailbox,
                sender_id = m.SenderId, sender_name = sender?.DisplayName, sender_thumbnail = r.Url(sender?.Profile.Image), sender_role = sender?.Role ?? 0,
                receiver_id = receiver?.Id ?? 0, receiver_name = receiver?.DisplayName, receiver_thumbnail = r.Url(receiver?.Profile.Image),
                receiver_role = receiver?.Role ?? 0, recipient_ids = m.RecipientIds,
            };
        }

        // Search hit: type 0 animal, 1 member.
        public static object SearchHit(HttpRequest r, object hit) => hit switch
        {
            AnimalSeed a => new { id = a.Id, type = 0, name = a.Name, thumbnail = r.Url(a.Image), country = (string)null, role = 0 },
            User u => new { id = u.Id, type = 1, name = u.DisplayName, thumbnail = r.Url(u.Profile.Image), country = u.Profile.Country, role = u.Role },
            _ => null,
        };

        // News kinds of referrer, by News.NewsTypes value.
        private static readonly HashSet<int> MemberNews = new HashSet<int> { 8, 20, 22 }, AnimalNews = new HashSet<int> { 1, 6, 12, 17 },
            AlbumNews = new HashSet<int> { 4, 11, 26 }, BreedNews = new HashSet<int> { 2, 5, 7, 19, 21 }, PlanningNews = new HashSet<int> { 3, 18 },
            EventNews = new HashSet<int> { 9, 10, 24, 25, 27, 28, 29 };

        public static object News(Store s, HttpRequest r, NewsSeed n, int viewer)
        {
            var creator = s.UserById(n.Creator);
            return new
            {
                id = n.Id, news_type = n.Type, title = n.Title, subtitle = n.Subtitle, content = n.Content, created_at = n.CreatedAt,
                creator = creator == null
                    ? new { id = 0, name = "Quatetro", thumbnail = r.Url(SystemLogo), role = 500 }
                    : new { id = creator.Id, name = creator.DisplayName, thumbnail = r.Url(creator.Profile.Image), role = creator.Role },
                referrer = n.Refs.Select(id => Referrer(s, r, n.Type, id)).Where(x => x != null).ToList(),
                media = NewsMedia(s, n).Select(m => new
                {
                    src = r.Url(m.Src), thumbnail = r.Url(m.Thumbnail ?? m.Src), is_premium = m.IsPremium,
                    teaser = m.Teaser > 0 && s.TeasersViewed.Contains((viewer, n.Id)) ? -1 : m.Teaser, url = m.Url, type = m.Type,
                }).ToList(),
            };
        }

        // The seed's media, or else what the referrer has (pictures of the animal or album, videos, the new profile picture).
        public static List<MediaSeed> NewsMedia(Store s, NewsSeed n)
        {
            if (n.Media.Count > 0 || n.Refs.Count == 0) return n.Media;
            var id = n.Refs[0];
            switch (n.Type)
            {
                case 1: case 12: return (s.Animal(id)?.Images ?? new List<MediaSeed>()).Take(6).ToList();
                case 6: return (s.Animal(id)?.Videos ?? new List<MediaSeed>()).Select(v => new MediaSeed { Src = v.Src, Thumbnail = v.Thumbnail, IsPremium = v.IsPremium, Type = 1 }).ToList();
                case 4: case 11: case 26: return (s.Album(id)?.Images ?? new List<MediaSeed>()).Take(6).ToList();
                case 22: var u = s.UserById(id); return u == null ? n.Media : new List<MediaSeed> { new MediaSeed { Src = u.Profile.Image } };
                default: return n.Media;
            }
        }

        private static object Referrer(Store s, HttpRequest r, int type, int id)
        {
            if (MemberNews.Contains(type))
            {
                var u = s.UserById(id);
                return u == null ? null : new { id, name = u.DisplayName, thumbnail = r.Url(u.Profile.Image), role = u.Role, city = u.Profile.City, country = u.Profile.Country };
            }
            if (AnimalNews.Contains(type))
            {
                var a = s.Animal(id);
                if (a == null) return null;
                var f = s.Animal(a.FatherId); var m = s.Animal(a.MotherId);
                return new
                {
                    id, name = a.Name, thumbnail = r.Url(a.Image), role = 0, father_id = a.FatherId, father_name = f?.Name, father_thumbnail = r.Url(f?.Image),
                    mother_id = a.MotherId, mother_name = m?.Name, mother_thumbnail = r.Url(m?.Image), pedigree_association = a.PedigreeAssociation ?? "",
                    breed_um_org = a.BreedUmOrg ?? "", breed_org = a.BreedOrg ?? "", race = a.Race,
                };
            }
            if (AlbumNews.Contains(type))
            {
                var al = s.Album(id);
                return al == null ? null : new { id, name = al.Name, thumbnail = r.Url(al.Images.FirstOrDefault()?.Src), role = 0 };
            }
            if (BreedNews.Contains(type) || PlanningNews.Contains(type))
            {
                var b = BreedNews.Contains(type) ? s.Breed(id) : s.Planning(id);
                if (b == null) return null;
                var f = s.Animal(b.FatherId); var m = s.Animal(b.MotherId);
                return new
                {
                    id, name = b.Name, thumbnail = r.Url(m?.Image), role = 0, city = b.City, country = b.Country, father_id = b.FatherId,
                    father_name = f?.Name, father_thumbnail = r.Url(f?.Image), mother_id = b.MotherId, mother_name = m?.Name,
                    mother_thumbnail = r.Url(m?.Image), mating_at = b.MatingAt, litter_at = b.LitterAt, breed_um_org = b.BreedUmOrg ?? "",
                    breed_org = b.BreedOrg ?? "", race = f?.Race ?? m?.Race, litter_count = b.LitterCount,
                };
            }
            if (EventNews.Contains(type))
            {
                var e = s.Event(id);
                return e == null ? null : new { id, name = e.Name, thumbnail = (string)null, role = 0, city = e.Location };
            }
            return null;
        }
    }
}
