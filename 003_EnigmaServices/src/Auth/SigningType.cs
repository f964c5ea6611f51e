namespace Enigma.Services.Auth
{
    /// <summary>
    /// Which step a signature is for: Request is signed with the consumer only, the others also
    /// carry the current token. QUERY_STRING returns the signed fields for a URL.
    /// </summary>
    public enum SigningType
    {
        Resource,
        Request,
        Authorize,
        Access,
        Invalidate,
        QUERY_STRING,
    }
}
