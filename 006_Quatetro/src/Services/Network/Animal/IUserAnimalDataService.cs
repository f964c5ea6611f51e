using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Animal
{
    /// <summary>
    /// Animals of one member (owned or bred).
    /// </summary>
    public interface IUserAnimalDataService : IChilds_DataService<Domains.Animal>
    {
    }
}
