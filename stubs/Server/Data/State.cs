// Stand-in for the app's backend (which can't be had): the runtime state built from the seed and the rules that change it (contacts, mail, news). Callers hold Sync.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class Store
    {
        // Error numbers the client knows (CommonApiErrors), plus a few of this stand-in's own.
        public const int AnimalNotFound = 10404, SubscriptionFailed = 13001, ContactAcceptFailed = 20001, ContactDeclineFailed = 20002,
            ContactAddFailed = 20003, ContactDeleteFailed = 20004, UserNotFound = 20404, NoFiles = 31002, PremiumRequired = 101,
            AlbumRights = 30003, NoVisibleBreed = 43002, AlbumNotFound = 30404, MessageNotFound = 40404, EventNotFound = 60404,
            ResultNotFound = 61404, NewsNotFound = 70404, BadRequest = 400;
        public const int Premium = 300;

        private void Init()
        {
            foreach (var p in Seed.Contacts.Where(p => p.Length == 2)) Contacts.Add(Pair(p[0], p[1]));
            foreach (var m in Seed.Messages.OrderBy(m => m.CreatedAt))
                Deliver(m.From, m.To, m.Subject, m.Body, m.CreatedAt, m.Type, m.RefId, m.ReadBy);
            foreach (var r in Requests.Where(r => r.State == ContactRequest.Open)) RequestMail(r);
            foreach (var f in Seed.Favorites)
            {
                FavoriteAnimals[f.User] = f.Animals.Distinct().ToList();
                FavoriteBreeds[f.User] = f.Breeds.Distinct().ToList();
            }
        }

        public static (int, int) Pair(int a, int b) => a < b ? (a, b) : (b, a);

        public User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);
        public AnimalSeed Animal(int id) => Seed.Animals.FirstOrDefault(a => a.Id == id);
        public AlbumSeed Album(int id) => Seed.Albums.FirstOrDefault(a => a.Id == id);
        public BreedSeed Breed(int id) => Seed.Breeds.FirstOrDefault(b => b.Id == id);
        public BreedSeed Planning(int id) => Seed.BreedPlannings.FirstOrDefault(b => b.Id == id);
        public EventSeed Event(int id) => Seed.Events.FirstOrDefault(e => e.Id == id);

        public bool IsContact(int a, int b) => Contacts.Contains(Pair(a, b));
        public List<int> ContactsOf(int user) => Contacts.Where(p => p.Item1 == user || p.Item2 == user)
                                                         .Select(p => p.Item1 == user ? p.Item2 : p.Item1).ToList();
        public ContactRequest RequestBetween(int a, int b)
            => Requests.LastOrDefault(r => (r.From == a && r.To == b) || (r.From == b && r.To == a));

        // Member.relationship as "me" sees "other": 0 open, 1 request sent, 2 request received, 3 denied, 4 accepted, 5 canceled.
        public int Relationship(int me, int other)
        {
            if (me == other) return 0;
            if (IsContact(me, other)) return 4;
            var r = RequestBetween(me, other);
            if (r == null) return 0;
            switch (r.State)
            {
                case ContactRequest.Open: return r.From == me ? 1 : 2;
                case ContactRequest.Denied: return r.From == me ? 3 : 0;
                default: return 5;
            }
        }

        // Replaces whatever request record the pair had.
        private ContactRequest SetRequest(int from, int to, int state)
        {
            Requests.RemoveAll(r => (r.From == from && r.To == to) || (r.From == to && r.To == from));
            var req = new ContactRequest { From = from, To = to, State = state, CreatedAt = Now };
            Requests.Add(req);
            return req;
        }

        // PATCH contacts/{id}: 0 or an error number.
        public int SendContactRequest(int me, int other)
        {
            if (UserById(other) == null) return UserNotFound;
            if (me == other || IsContact(me, other)) return ContactAddFailed;
            var r = RequestBetween(me, other);
            if (r != null && r.State == ContactRequest.Open) return r.From == other ? AcceptContactRequest(me, other) : ContactAddFailed;
            if (r != null && r.State == ContactRequest.Denied && r.From == me) return ContactAddFailed;
            RequestMail(SetRequest(me, other, ContactRequest.Open));
            return 0;
        }

        // PATCH contacts/open/{id}: accepts the request "other" sent to "me".
        public int AcceptContactRequest(int me, int other)
        {
            var r = RequestBetween(me, other);
            if (r == null || r.State != ContactRequest.Open || r.From != other) return ContactAcceptFailed;
            Requests.Remove(r);
            Contacts.Add(Pair(me, other));
            CloseRequestMails(me, other);
            AddNews(8, me, new List<int> { other });
            return 0;
        }

        // DELETE contacts/open/{id}: declines the request from "other", or withdraws the one "me" sent.
        public int DeclineContactRequest(int me, int other)
        {
            var r = RequestBetween(me, other);
            if (r == null || r.State != ContactRequest.Open) return ContactDeclineFailed;
            if (r.From == other) { r.State = ContactRequest.Denied; CloseRequestMails(me, other); }
            else { r.State = ContactRequest.Canceled; CloseRequestMails(other, me); }
            return 0;
        }

        // DELETE contacts/{id}
        public int DeleteContact(int me, int other)
        {
            if (UserById(other) == null) return UserNotFound;
            if (!Contacts.Remove(Pair(me, other))) return ContactDeleteFailed;
            SetRequest(me, other, ContactRequest.Canceled);
            return 0;
        }

        private void RequestMail(ContactRequest r)
        {
            var from = UserById(r.From);
            if (from == null || Mails.Any(m => m.Owner == r.To && m.Type == 1 && m.RefId == r.From)) return;
            Deliver(r.From, new List<int> { r.To }, "Contact request", from.DisplayName + " would like to add you as a contact.",
                    r.CreatedAt > 0 ? r.CreatedAt : Now, 1, r.From, null);
        }

        // The request mails in owner's inbox about a request from "requester" become read-only once answered.
        private void CloseRequestMails(int owner, int requester)
        {
            foreach (var m in Mails.Where(m => m.Owner == owner && m.Type == 1 && m.RefId == requester)) { m.Type = 3; m.IsRead = true; }
        }

        // Puts a message in the recipients' inboxes and, for normal messages, in the sender's outbox (returned).
        public Mail Deliver(int from, List<int> to, string subject, string body, long createdAt, int type, int refId, List<int> readBy)
        {
            var recipients = to.Distinct().ToList();
            Mail outbox = null;
            if (type == 0 || type == 3)
            {
                outbox = new Mail { Id = NextId(), Owner = from, Mailbox = 2, IsRead = true, SenderId = from, RecipientIds = recipients,
                                    Subject = subject, Body = body, CreatedAt = createdAt, Type = type, RefId = refId };
                Mails.Add(outbox);
            }
            foreach (var r in recipients)
                Mails.Add(new Mail { Id = NextId(), Owner = r, Mailbox = 1, IsRead = readBy != null && readBy.Contains(r), SenderId = from,
                                     RecipientIds = recipients, Subject = subject, Body = body, CreatedAt = createdAt, Type = type, RefId = refId });
            return outbox;
        }

        public NewsSeed AddNews(int type, int creator, List<int> refs, List<MediaSeed> media = null)
        {
            var n = new NewsSeed { Id = NextId(), Type = type, Creator = creator, CreatedAt = Now, Refs = refs ?? new List<int>(),
                                   Media = media ?? new List<MediaSeed>() };
            Seed.News.Add(n);
            return n;
        }

        public static int Age(long birthday, long now)
        {
            var b = DateTimeOffset.FromUnixTimeSeconds(birthday).UtcDateTime;
            var n = DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime;
            var age = n.Year - b.Year;
            return n < b.AddYears(age) ? age - 1 : age;
        }

        public bool OwnsAnimal(int user, AnimalSeed a) => a.Owners.Contains(user) || a.Breeders.Contains(user);
        public List<int> FavAnimals(int user) => FavoriteAnimals.TryGetValue(user, out var s) ? s : FavoriteAnimals[user] = new List<int>();
        public List<int> FavBreeds(int user) => FavoriteBreeds.TryGetValue(user, out var s) ? s : FavoriteBreeds[user] = new List<int>();
    }
}
