/*
 * Stores the signed-in user, the consumer credentials and the current token under fixed keys in
 * the platform settings store. OAuthService reads these values to check validity and SignService
 * reads them to sign. Reset_Credentials wipes everything, and Reset_Tokens wipes only the token.
 */
using MvvmCross;
using Plugin.Settings.Abstractions;

namespace Enigma.Helpers
{
    /// <summary>
    /// Static facade over the persisted sign-in values: the user, the consumer credentials and the
    /// current token. Each property reads its key on every access.
    /// </summary>
    public static class Settings
    {
        private static ISettings _settings;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on first use, so that container must be set up
        /// before any property here is read.
        /// </summary>
        private static ISettings AppSettings => _settings ?? (_settings = Mvx.IoCProvider.GetSingleton<ISettings>());

        /// <summary>
        /// These key strings are what is persisted. Renaming one leaves the value stored under the
        /// old key unreadable.
        /// </summary>
        private const string UserIdKey = "auth_user_id";
        private const string UserRoleKey = "auth_user_role";
        private const string UserNameKey = "auth_user_name";
        private const string UserImageKey = "auth_user_image";
        private const string ConsumerKeyKey = "auth_consumer_key";
        private const string ConsumerSecretKey = "auth_consumer_secret";
        private const string TokenKey = "auth_token";
        private const string TokenSecretKey = "auth_token_secret";
        private const string TokenTTLKey = "auth_token_ttl";

        public static int UserId
        {
            // Reads 0 when the value was never set or has been reset.
            get => AppSettings.GetValueOrDefault(UserIdKey, 0);
            set => AppSettings.AddOrUpdateValue(UserIdKey, value);
        }

        public static int UserRole
        {
            get => AppSettings.GetValueOrDefault(UserRoleKey, 0);
            set => AppSettings.AddOrUpdateValue(UserRoleKey, value);
        }

        public static string UserName
        {
            get => AppSettings.GetValueOrDefault(UserNameKey, (string)null);
            set => AppSettings.AddOrUpdateValue(UserNameKey, value);
        }

        public static string UserImage
        {
            get => AppSettings.GetValueOrDefault(UserImageKey, (string)null);
            set => AppSettings.AddOrUpdateValue(UserImageKey, value);
        }

        public static string ConsumerKey
        {
            // Null when absent. OAuthService.IsValid then fails.
            get => AppSettings.GetValueOrDefault(ConsumerKeyKey, (string)null);
            set => AppSettings.AddOrUpdateValue(ConsumerKeyKey, value);
        }

        public static string ConsumerSecret
        {
            get => AppSettings.GetValueOrDefault(ConsumerSecretKey, (string)null);
            set => AppSettings.AddOrUpdateValue(ConsumerSecretKey, value);
        }

        public static string Token
        {
            get => AppSettings.GetValueOrDefault(TokenKey, (string)null);
            set => AppSettings.AddOrUpdateValue(TokenKey, value);
        }

        public static string TokenSecret
        {
            get => AppSettings.GetValueOrDefault(TokenSecretKey, (string)null);
            set => AppSettings.AddOrUpdateValue(TokenSecretKey, value);
        }

        /// <summary>
        /// Expiry of the token as Unix seconds.
        /// </summary>
        public static long TokenTTL
        {
            // Reads 0 after Reset_Tokens, which OAuthService.IsValid treats as expired.
            get => AppSettings.GetValueOrDefault(TokenTTLKey, 0L);
            set => AppSettings.AddOrUpdateValue(TokenTTLKey, value);
        }

        /// <summary>
        /// Removes the user and consumer keys, then the three token keys through Reset_Tokens, so
        /// no sign-in value is left.
        /// </summary>
        public static void Reset_Credentials()
        {
            AppSettings.Remove(UserIdKey);
            AppSettings.Remove(UserRoleKey);
            AppSettings.Remove(UserNameKey);
            AppSettings.Remove(UserImageKey);
            AppSettings.Remove(ConsumerKeyKey);
            AppSettings.Remove(ConsumerSecretKey);
            Reset_Tokens();
        }

        /// <summary>
        /// Keeps the user and consumer values and clears only the token, its secret and its expiry.
        /// </summary>
        public static void Reset_Tokens()
        {
            AppSettings.Remove(TokenKey);
            AppSettings.Remove(TokenSecretKey);
            AppSettings.Remove(TokenTTLKey);
        }
    }
}
