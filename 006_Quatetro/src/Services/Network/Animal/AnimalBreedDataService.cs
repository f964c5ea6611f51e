using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Quatetro.Services.Network.CommonChilds;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Animal
{
    public class AnimalBreedDataService : Childs_DataService<Domains.Breed>, IAnimalBreedDataService
    {
        public AnimalBreedDataService(IMvxJsonRestClient restClient, IBreedRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
        }

        public override string GenerateCollectionPath(int Parent_Data_ID, ImageDimension.DIM_Types DimType)
        {
            // Example: animal 42 gives "animals/42/breeds?dim=" followed by the dimension name.
            return $"animals/{Parent_Data_ID}/breeds?dim={ImageDimension.Get_DimType_Name(DimType)}";
        }

        /// <summary>
        /// Fills TargetAnimal.Breeds. Breeds are not stored with the animal, so the list is kept on
        /// the instance; it is loaded again when missing or when the cache is bypassed. Without an
        /// answer from the server the litters stored locally are used.
        /// </summary>
        public async static Task LoadAndResolveBreeds(Domains.Animal TargetAnimal, bool IgnoreCache)
        {
            if (TargetAnimal.Breeds != null && !IgnoreCache)
                return;

            var dataService = Mvx.IoCProvider.Resolve<IAnimalBreedDataService>();
            var repository = Mvx.IoCProvider.Resolve<IBreedRepositoryService>();

            var Breeds = await dataService.GetCollection(TargetAnimal.ID, IgnoreCache);

            if (Breeds == null)
            {
                int animalId = TargetAnimal.ID;
                Breeds = repository.FindAll(b => b.Father_ID == animalId || b.Mother_ID == animalId);
            }
            else
            {
                // List entries are marked incomplete, so a later BreedDataService.Get fetches the
                // whole breed instead of using this copy.
                foreach (var breed in Breeds)
                {
                    repository.InsertOrReplace(breed);
                }
            }

            TargetAnimal.Breeds = Breeds ?? new List<Domains.Breed>();
        }
    }
}
