using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Member
{
    /// <summary>
    /// Owners of one animal.
    /// </summary>
    public interface IAnimalOwnerDataService : IChilds_DataService<Domains.Member>
    {
    }
}
