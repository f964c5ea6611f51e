// Stand-in for the app's backend (which can't be had): the seed entities (read from seed.json) and the runtime records built from them.
using System.Collections.Generic;

namespace Server
{
    public class RadarPosition
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string City { get; set; }      // the city the device is in now (current_city)
        public bool Active { get; set; } = true;
        public string DeviceId { get; set; }
    }

    public class ContactRequest
    {
        public const int Open = 0, Denied = 3, Canceled = 5;
        public int From { get; set; }
        public int To { get; set; }
        public int State { get; set; }        // Open, Denied (by To) or Canceled (contact deleted or request withdrawn)
        public long CreatedAt { get; set; }
    }

    // A message as seeded: expanded at load into one outbox Mail for the sender and one inbox Mail per recipient.
    public class MessageSeed
    {
        public int From { get; set; }
        public List<int> To { get; set; } = new List<int>();
        public string Subject { get; set; }
        public string Body { get; set; }
        public long CreatedAt { get; set; }
        public int Type { get; set; }         // 0 Normal, 1 ContactRequest, 2 EventCenterRequest, 3 ReadOnly
        public int RefId { get; set; }        // contact request: the requester; event request: the event
        public List<int> ReadBy { get; set; } = new List<int>();
    }

    // One copy of a message in one user's mailbox (1 inbox, 2 outbox); every copy has its own id.
    public class Mail
    {
        public int Id;
        public int Owner;
        public int Mailbox;
        public bool IsRead;
        public int SenderId;
        public List<int> RecipientIds;
        public string Subject;
        public string Body;
        public long CreatedAt;
        public int Type;
        public int RefId;
    }

    public class MediaSeed
    {
        public int Id { get; set; }
        public string Src { get; set; }
        public string Thumbnail { get; set; }
        public string Description { get; set; }
        public long CreatedAt { get; set; }
        public bool HasAudio { get; set; }
        public bool IsPremium { get; set; }
        public int Type { get; set; }         // news media: 0 picture, 1 movie, 2 livestream, 3 promotion
        public int Teaser { get; set; }
        public string Url { get; set; }
    }

    public class AnimalSeed
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Description { get; set; }
        public int Gender { get; set; }       // 1 male, 2 female
        public long Birthday { get; set; }
        public long Deathday { get; set; }
        public string Race { get; set; }
        public string ChipNumber { get; set; }
        public string PedigreeNumber { get; set; }
        public string PedigreeNumber2 { get; set; }
        public string PedigreeAssociation { get; set; }
        public int PedigreeAssociationId { get; set; }
        public string PedigreeUmAssociation { get; set; }
        public int PedigreeUmAssociationId { get; set; }
        public string BreedOrg { get; set; }
        public string BreedUmOrg { get; set; }
        public string Result { get; set; }
        public string ShowScore { get; set; }
        public string WorkingCertificate { get; set; }
        public string HealthResults { get; set; }
        public double Height { get; set; }
        public double Weight { get; set; }
        public int FatherId { get; set; }
        public int MotherId { get; set; }
        public List<int> Owners { get; set; } = new List<int>();
        public List<int> Breeders { get; set; } = new List<int>();
        public List<MediaSeed> Images { get; set; } = new List<MediaSeed>();
        public List<MediaSeed> Videos { get; set; } = new List<MediaSeed>();
    }

    public class AlbumSeed
    {
        public int Id { get; set; }
        public int Owner { get; set; }
        public string Name { get; set; }
        public long CreatedAt { get; set; }
        public List<MediaSeed> Images { get; set; } = new List<MediaSeed>();
    }

    // A litter (breed) or a planned one (breed planning, with BreedId set once the litter exists).
    public class BreedSeed
    {
        public int Id { get; set; }
        public int BreedId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Street { get; set; }
        public string Zipcode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
        public string Homepage { get; set; }
        public long MatingAt { get; set; }
        public long LitterAt { get; set; }
        public string LitterCount { get; set; }
        public int BreederId { get; set; }
        public int FatherId { get; set; }
        public int MotherId { get; set; }
        public string BreedOrg { get; set; }
        public string BreedUmOrg { get; set; }
    }

    public class ResultSeed
    {
        public int Id { get; set; }
        public int Rank { get; set; }
        public int AnimalId { get; set; }
        public int UserId { get; set; }
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public string Note { get; set; }
    }

    public class EventSeed
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Participants { get; set; }
        public string Class { get; set; }
        public string Location { get; set; }
        public long StartsAt { get; set; }
        public long FinishesAt { get; set; }
        public List<ResultSeed> Results { get; set; } = new List<ResultSeed>();
    }

    public class NewsSeed
    {
        public int Id { get; set; }
        public int Type { get; set; }         // News.NewsTypes, 0-29 in enum order
        public int Creator { get; set; }      // 0 = the system
        public long CreatedAt { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Content { get; set; }
        public List<int> Refs { get; set; } = new List<int>();        // ids of the referred members/animals/albums/breeds/plannings/events
        public List<MediaSeed> Media { get; set; } = new List<MediaSeed>(); // when empty, computed from the referrer (pictures, videos)
    }

    public class FavoritesSeed
    {
        public int User { get; set; }
        public List<int> Animals { get; set; } = new List<int>();
        public List<int> Breeds { get; set; } = new List<int>();
    }

    public class RulesSeed
    {
        public string Rev { get; set; }
        public string Uri { get; set; }
        public string Pic { get; set; }
        public string DescriptionPic { get; set; }
    }

    public class NotificationSettings
    {
        public bool notify_pn { get; set; } = true;
        public bool notify_new_contact { get; set; } = true;
        public bool notify_birthday_reminder { get; set; } = true;
        public bool notify_new_entries_timeline { get; set; } = true;
    }

    // One file sent to the upload host, possibly in several chunks.
    public class Upload
    {
        public string Ident;
        public string Batch;
        public string FileName;
        public string Mime;
        public byte[] Data = new byte[0];
        public long Total;
        public long Received;                  // highest end offset written so far
        public bool Complete => Total > 0 && Received >= Total;
    }
}
