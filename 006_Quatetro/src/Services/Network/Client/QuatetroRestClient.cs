using MvvmCross.Base;

namespace Quatetro.Services.Network.Client
{
    /// <summary>
    /// The app's JSON REST client (registered as Echo.Services.Network.IMvxJsonRestClient): the
    /// Echo client, decoding every response with the converter it is given, normally
    /// QuatetroJsonConverter.
    /// </summary>
    public class QuatetroRestClient : Echo.Services.Network.MvxJsonRestClient
    {
        public QuatetroRestClient(IMvxJsonConverter jsonConverter)
        {
            JsonConverterProvider = () => jsonConverter;
        }
    }
}
