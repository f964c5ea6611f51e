// Stand-in for the app's backend (which can't be had): the register "credentials" value, Base64(IV ‖ AES-256-CBC(JSON)), key = SHA-256(passphrase).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Server
{
    public static class Credentials
    {
        public static string Encrypt(string user, string pass, string passphrase)
        {
            var plain = Encoding.UTF8.GetBytes("{ \"login_user\": \"" + user + "\", \"login_pass\": \"" + pass + "\" }");
            using var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(passphrase));
            var iv = RandomNumberGenerator.GetBytes(16);
            var cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
            var all = new byte[iv.Length + cipher.Length];
            iv.CopyTo(all, 0);
            cipher.CopyTo(all, iv.Length);
            return Convert.ToBase64String(all);
        }

        // Returns false when the value cannot be decoded, decrypted or parsed.
        public static bool TryDecrypt(string credentials, string passphrase, out string user, out string pass)
        {
            user = pass = null;
            if (string.IsNullOrWhiteSpace(credentials) || passphrase == null) return false;
            try
            {
                // Lenient: a '+' that arrived unencoded reads as ' '; URL-safe Base64 and missing padding are accepted.
                var b64 = credentials.Trim().Replace(' ', '+').Replace('-', '+').Replace('_', '/');
                b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
                var data = Convert.FromBase64String(b64);
                if (data.Length < 32) return false;
                using var aes = Aes.Create();
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(passphrase));
                var plain = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16), PaddingMode.PKCS7);
                return TryParse(Encoding.UTF8.GetString(plain), out user, out pass);
            }
            catch (Exception) { return false; }
        }

        private static bool TryParse(string text, out string user, out string pass)
        {
            user = pass = null;
            try
            {
                using var doc = JsonDocument.Parse(text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    var v = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                    if (p.Name.Equals("login_user", StringComparison.OrdinalIgnoreCase)) user = v;
                    else if (p.Name.Equals("login_pass", StringComparison.OrdinalIgnoreCase)) pass = v;
                }
            }
            catch (JsonException)
            {
                // The client concatenates the JSON without escaping, so a quote or backslash in a value breaks it.
                var m = Regex.Match(text, "\"login_user\"\\s*:\\s*\"(.*)\"\\s*,\\s*\"login_pass\"\\s*:\\s*\"(.*)\"\\s*}\\s*$", RegexOptions.Singleline);
                if (m.Success) { user = m.Groups[1].Value; pass = m.Groups[2].Value; }
            }
            return user != null && pass != null;
        }
    }
}
