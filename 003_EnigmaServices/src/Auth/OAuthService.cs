using System;
using Enigma.Helpers;

namespace Enigma.Services.Auth
{
    public interface IOAuthService
    {
        bool IsValid();
    }

    /// <summary>
    /// Valid while consumer credentials and an unexpired token with its secret are stored.
    /// </summary>
    public class OAuthService : IOAuthService
    {
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(Settings.ConsumerKey) && !string.IsNullOrEmpty(Settings.ConsumerSecret)
                && !string.IsNullOrEmpty(Settings.Token) && !string.IsNullOrEmpty(Settings.TokenSecret)
                && Settings.TokenTTL > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
