// Stand-in for the app's backend (which can't be had): the seed model and the in-memory state, guarded by one lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace Server
{
    public class Seed
    {
        public string CredentialsPassphrase { get; set; }
        public List<User> Users { get; set; } = new List<User>();
        public List<int[]> Contacts { get; set; } = new List<int[]>();                // accepted pairs
        public List<ContactRequest> Requests { get; set; } = new List<ContactRequest>();
        public List<MessageSeed> Messages { get; set; } = new List<MessageSeed>();
        public List<NewsSeed> News { get; set; } = new List<NewsSeed>();
        public List<AnimalSeed> Animals { get; set; } = new List<AnimalSeed>();
        public List<AlbumSeed> Albums { get; set; } = new List<AlbumSeed>();
        public List<BreedSeed> Breeds { get; set; } = new List<BreedSeed>();
        public List<BreedSeed> BreedPlannings { get; set; } = new List<BreedSeed>();
        public List<EventSeed> Events { get; set; } = new List<EventSeed>();
        public List<FavoritesSeed> Favorites { get; set; } = new List<FavoritesSeed>();
        public Dictionary<string, RulesSeed> Rules { get; set; } = new Dictionary<string, RulesSeed>();
        public Dictionary<string, string> AppVersions { get; set; } = new Dictionary<string, string>(); // platform -> "x.y.z"
    }

    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }      // login user name
        public string Password { get; set; }
        public int Role { get; set; }         // 100 Guest, 200 Classic, 300 Premium, ...
        public Profile Profile { get; set; } = new Profile();
        public RadarPosition Radar { get; set; }                                     // null: never located
        public NotificationSettings Notifications { get; set; } = new NotificationSettings();
        public string DisplayName => (Profile.FirstName + " " + Profile.LastName).Trim();  // display name
    }

    public class Profile
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Image { get; set; }     // absolute URL, or a path on this server (see ServerHost.AbsoluteUrl)
        public string City { get; set; }
        public int Gender { get; set; }
        public long Birthday { get; set; }    // Unix seconds
        public string Street { get; set; }
        public string Zipcode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
        public string Homepage { get; set; }
        public long CreatedAt { get; set; }
        public string Kennel { get; set; }    // "breed": the kennel name
        public string KennelHomepage { get; set; }
        public string RaceExperience { get; set; }
        public string Club { get; set; }
        public string Federation { get; set; }
        public string Quote { get; set; }
        public string Job { get; set; }
        public string Company { get; set; }
        public string Industry { get; set; }
        public string Position { get; set; }
    }

    public class Consumer
    {
        public string Key;
        public string Secret;
        public int UserId;
        public string AppJson;                // the "json" app data sent on register/update
    }

    public class Token
    {
        public string Value;
        public string Secret;
        public string ConsumerKey;
        public int UserId;
        public bool Authorized;               // request tokens only
        public long ExpiresAt;                // Unix seconds
    }

    public partial class Store
    {
        public static readonly JsonSerializerOptions SeedJson = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };

        // Every read or write of the state below happens under this lock.
        public readonly object Sync = new object();

        public Seed Seed { get; }
        public string CredentialsPassphrase => Seed.CredentialsPassphrase;
        public List<User> Users => Seed.Users;

        private readonly Dictionary<string, Consumer> _consumers = new Dictionary<string, Consumer>();
        private readonly Dictionary<string, Token> _requestTokens = new Dictionary<string, Token>();
        private readonly Dictionary<string, Token> _accessTokens = new Dictionary<string, Token>();

        // Runtime state built from the seed (see Data/State.cs).
        public readonly HashSet<(int, int)> Contacts = new HashSet<(int, int)>();
        public List<ContactRequest> Requests => Seed.Requests;
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly Dictionary<int, List<int>> FavoriteAnimals = new Dictionary<int, List<int>>();
        public readonly Dictionary<int, List<int>> FavoriteBreeds = new Dictionary<int, List<int>>();
        public readonly Dictionary<int, HashSet<int>> KnownContacts = new Dictionary<int, HashSet<int>>(); // what each user's contacts/diff compares with
        public readonly Dictionary<string, int> UploadBatches = new Dictionary<string, int>();            // upload-host ident -> user
        public readonly Dictionary<string, Upload> Uploads = new Dictionary<string, Upload>();            // file ident -> file
        public readonly HashSet<(int, int)> TeasersViewed = new HashSet<(int, int)>();                    // (user, news)
        public readonly Dictionary<(int, int), string> EventAnswers = new Dictionary<(int, int), string>(); // (user, event) -> participate/tentative/accept/decline
        public readonly List<object> Insights = new List<object>();
        public readonly HashSet<string> MediaPaths = new HashSet<string> { Shapes.SystemLogo, Shapes.VideoThumbnail }; // the media files the seed names, served under /media/
        public readonly List<(long At, int User, string Kind, int Id)> PushResets = new List<(long, int, string, int)>();
        private int _nextId = 90000;

        public Store(Seed seed) { Seed = seed ?? new Seed(); Init(); }

        // A fresh id for anything created at run time (above every seed id).
        public int NextId() => ++_nextId;

        public static Store Load(string path)
        {
            var text = File.ReadAllText(path);
            var store = new Store(JsonSerializer.Deserialize<Seed>(text, SeedJson));
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text, "\"(/media/[^\"]+)\""))
                store.MediaPaths.Add(m.Groups[1].Value);
            return store;
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static string NewHex(int bytes = 16) => Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(bytes));

        public User FindUser(int id)
        {
            lock (Sync) return Users.FirstOrDefault(u => u.Id == id);
        }

        public User CheckLogin(string name, string password)
        {
            lock (Sync)
                return Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase)
                                              && u.Password == password);
        }

        public Consumer RegisterConsumer(User user, string appJson)
        {
            var c = new Consumer { Key = NewHex(), Secret = NewHex(), UserId = user.Id, AppJson = appJson };
            lock (Sync) _consumers[c.Key] = c;
            return c;
        }

        public bool UpdateConsumer(string key, string appJson)
        {
            lock (Sync)
            {
                if (key == null || !_consumers.TryGetValue(key, out var c)) return false;
                c.AppJson = appJson;
                return true;
            }
        }

        public Token IssueRequestToken(string consumerKey)
        {
            lock (Sync)
            {
                if (consumerKey == null || !_consumers.TryGetValue(consumerKey, out var c)) return null;
                var t = new Token { Value = NewHex(), Secret = NewHex(), ConsumerKey = c.Key, UserId = c.UserId, ExpiresAt = Now + 3600 };
                _requestTokens[t.Value] = t;
                return t;
            }
        }

        public bool AuthorizeRequestToken(string consumerKey, string token)
        {
            lock (Sync)
            {
                var t = LiveRequestToken(consumerKey, token);
                if (t == null) return false;
                t.Authorized = true;
                return true;
            }
        }

        // Trades an authorized request token (which is consumed) for an access token valid 30 days.
        public Token IssueAccessToken(string consumerKey, string token)
        {
            lock (Sync)
            {
                var rt = LiveRequestToken(consumerKey, token);
                if (rt == null || !rt.Authorized) return null;
                _requestTokens.Remove(rt.Value);
                var t = new Token { Value = NewHex(), Secret = NewHex(), ConsumerKey = rt.ConsumerKey, UserId = rt.UserId, ExpiresAt = Now + 30L * 24 * 3600 };
                _accessTokens[t.Value] = t;
                return t;
            }
        }

        // Revokes the consumer (named by its key, or else by one of its tokens) and every token issued to it. Unknown keys are ignored.
        public void Invalidate(string consumerKey, string token = null)
        {
            lock (Sync)
            {
                if ((consumerKey == null || !_consumers.ContainsKey(consumerKey)) && token != null)
                    consumerKey = (_accessTokens.TryGetValue(token, out var t) || _requestTokens.TryGetValue(token, out t)) ? t.ConsumerKey : consumerKey;
                if (consumerKey == null) return;
                _consumers.Remove(consumerKey);
                foreach (var k in _requestTokens.Where(p => p.Value.ConsumerKey == consumerKey).Select(p => p.Key).ToList()) _requestTokens.Remove(k);
                foreach (var k in _accessTokens.Where(p => p.Value.ConsumerKey == consumerKey).Select(p => p.Key).ToList()) _accessTokens.Remove(k);
            }
        }

        // The user an access token belongs to; null if unknown, revoked or expired.
        public User UserForAccessToken(string token)
        {
            lock (Sync)
            {
                if (token == null || !_accessTokens.TryGetValue(token, out var t)) return null;
                if (t.ExpiresAt < Now || !_consumers.ContainsKey(t.ConsumerKey)) return null;
                return Users.FirstOrDefault(u => u.Id == t.UserId);
            }
        }

        private Token LiveRequestToken(string consumerKey, string token)
        {
            if (token == null || !_requestTokens.TryGetValue(token, out var t)) return null;
            if (t.ConsumerKey != consumerKey || t.ExpiresAt < Now) return null;
            return t;
        }
    }
}
