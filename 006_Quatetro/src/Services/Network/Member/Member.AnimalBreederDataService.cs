/*
 * Fetches an animal's breeders as Member children from "animals/{id}/breeders" and caches them for
 * a month. LoadAndResolveBreeder stores the fetched list on the animal and marks it complete. It
 * then writes the animal with its children to the animal repository.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Quatetro.Domains;
using Quatetro.Services.Network.CommonChilds;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Quatetro.Utils;
using Quatetro.Services.Repository;

namespace Quatetro.Services.Network.Member
{
	public class AnimalBreederDataService : Childs_DataService<Domains.Member>, IAnimalBreederDataService
	{
		public AnimalBreederDataService(IMvxJsonRestClient restClient, IMemberRepositoryService repository, IRequestBuilderService builder)
			: base(restClient, repository, builder)
		{
			CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
		}


		public override string GenerateCollectionPath (int Parent_Data_ID, ImageDimension.DIM_Types DimType)
		{
			// For animal 7 this gives "animals/7/breeders?dim=", followed by the name
			// Get_DimType_Name returns for DimType.
			return $"animals/{Parent_Data_ID}/breeders?dim={ImageDimension.Get_DimType_Name(DimType)}";
		}

		public async static Task LoadAndResolveBreeder(Domains.Animal TargetAnimal, bool IgnoreCache)
		{
			// Without IgnoreCache, an animal already marked complete is left as it is and nothing
			// is requested.
			if (TargetAnimal.AllBreedersLoaded && !IgnoreCache)
				return;

			var dataService = Mvx.IoCProvider.Resolve<IAnimalBreederDataService>();
			var Breeders = await dataService.GetCollection(TargetAnimal.ID, false);

			TargetAnimal.Breeders = Breeders;
			TargetAnimal.AllBreedersLoaded = true;

			Mvx.IoCProvider.Resolve<IAnimalRepositoryService>().InsertOrReplaceWithChildren(TargetAnimal);
		}
	}
}
