namespace Enigma.Exceptions
{
    /// <summary>
    /// Carries only a message, handed to LocalizedException as it stands.
    /// </summary>
    public class ResourceNotFoundException : LocalizedException
    {
        public ResourceNotFoundException(string message) : base(message)
        {
        }
    }
}
