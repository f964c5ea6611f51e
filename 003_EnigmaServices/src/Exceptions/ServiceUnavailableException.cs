namespace Enigma.Exceptions
{
    /// <summary>
    /// Carries only a message, handed to LocalizedException as it stands.
    /// </summary>
    public class ServiceUnavailableException : LocalizedException
    {
        public ServiceUnavailableException(string message) : base(message)
        {
        }
    }
}
