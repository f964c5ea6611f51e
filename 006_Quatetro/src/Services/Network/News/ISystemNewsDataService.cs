using Echo.Services.Network;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// System news (news of type SYSTEM_NEWS). They arrive with the feed (INewsDataService) and are
    /// kept in the news repository, which this service exposes; it makes no requests of its own.
    /// </summary>
    public interface ISystemNewsDataService : IDataService<Domains.News>
    {
    }
}
