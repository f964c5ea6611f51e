using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Quatetro.Services.Network.CommonChilds;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Animal
{
    public class UserAnimalDataService : Childs_DataService<Domains.Animal>, IUserAnimalDataService
    {
        public UserAnimalDataService(IMvxJsonRestClient restClient, IAnimalRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
        }

        public override string GenerateCollectionPath(int Parent_Data_ID, ImageDimension.DIM_Types DimType)
        {
            // Example: member 7 gives "users/7/animals?dim=" followed by the dimension name.
            return $"users/{Parent_Data_ID}/animals?dim={ImageDimension.Get_DimType_Name(DimType)}";
        }

        /// <summary>
        /// Fills TargetMember.Animals and stores the member with the animal ids, as
        /// MemberDataService reads them back. Without an answer from the server the animals the
        /// member already holds are kept.
        /// </summary>
        public async static Task LoadAnimals(Domains.Member TargetMember, bool IgnoreCache)
        {
            if (TargetMember.AllAnimalsLoaded && TargetMember.Animals != null && !IgnoreCache)
                return;

            var dataService = Mvx.IoCProvider.Resolve<IUserAnimalDataService>();
            var Animals = await dataService.GetCollection(TargetMember.ID, IgnoreCache);

            if (Animals == null)
                return;

            var animalRepository = Mvx.IoCProvider.Resolve<IAnimalRepositoryService>();
            foreach (var animal in Animals)
            {
                // List entries are incomplete; a whole animal stored earlier (with its owners,
                // breeders, images and videos) is not replaced by one.
                var stored = animalRepository.Find(animal.ID);
                if (stored == null || stored.IsIncomplete)
                    animalRepository.InsertOrReplace(animal);
            }

            TargetMember.Animals = Animals;
            TargetMember.Animal_IDs = Animals.Select(a => a.ID).ToList();
            TargetMember.AllAnimalsLoaded = true;

            Mvx.IoCProvider.Resolve<IMemberRepositoryService>().Update(TargetMember);
        }
    }
}
