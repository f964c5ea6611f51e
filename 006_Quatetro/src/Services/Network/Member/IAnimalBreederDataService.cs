using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Member
{
    /// <summary>
    /// Breeders of one animal.
    /// </summary>
    public interface IAnimalBreederDataService : IChilds_DataService<Domains.Member>
    {
    }
}
