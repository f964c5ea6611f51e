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
    }

    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }      // login user name
        public string Password { get; set; }
        public int Role { get; set; }         // 100 Guest, 200 Classic, 300 Premium, ...
        public Profile Profile { get; set; } = new Profile();
    }

    public class Profile
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Image { get; set; }     // absolute URL, or a path on this server (see ServerHost.AbsoluteUrl)
        public string City { get; set; }
        public int Gender { get; set; }
        public long Birthday { get; set; }    // Unix seconds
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

    public class Store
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

        public Store(Seed seed) { Seed = seed ?? new Seed(); }

        public static Store Load(string path)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), SeedJson);
            return new Store(seed);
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
