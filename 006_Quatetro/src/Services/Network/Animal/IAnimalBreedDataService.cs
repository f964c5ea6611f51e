using Quatetro.Services.Network.CommonChilds;

namespace Quatetro.Services.Network.Animal
{
    /// <summary>
    /// Litters (breeds) an animal is father or mother of.
    /// </summary>
    public interface IAnimalBreedDataService : IChilds_DataService<Domains.Breed>
    {
    }
}
