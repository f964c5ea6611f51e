namespace Enigma.Exceptions
{
    /// <summary>
    /// The server refused the credentials or tokens; stored credentials are reset.
    /// </summary>
    public class AuthExceptionNew : LocalizedException
    {
        public AuthExceptionNew(string message) : base(message)
        {
        }
    }
}
