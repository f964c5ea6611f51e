/*
 * Fetches an animal's owners as Member children from "animals/{id}/owners" and caches them for a
 * month. LoadAndResolveOwner stores the fetched list on the animal and marks it complete. It then
 * writes the animal with its children to the animal repository.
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
	public class AnimalOwnerDataService : Childs_DataService<Domains.Member>, IAnimalOwnerDataService
	{
		public AnimalOwnerDataService(IMvxJsonRestClient restClient, IMemberRepositoryService repository, IRequestBuilderService builder)
			: base(restClient, repository, builder)
		{
			CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
		}


		public override string GenerateCollectionPath (int Parent_Data_ID, ImageDimension.DIM_Types DimType)
		{
			// For animal 7 this gives "animals/7/owners?dim=", followed by the dimension name for
			// DimType.
			return $"animals/{Parent_Data_ID}/owners?dim={ImageDimension.Get_DimType_Name(DimType)}";
		}

		public async static Task LoadAndResolveOwner(Domains.Animal TargetAnimal, bool IgnoreCache)
		{
			// Without IgnoreCache, an animal already marked complete makes no request.
			if (TargetAnimal.AllOwnersLoaded && !IgnoreCache)
				return;

			var dataService = Mvx.IoCProvider.Resolve<IAnimalOwnerDataService>();
			var Owners = await dataService.GetCollection(TargetAnimal.ID, true);

			TargetAnimal.Owners = Owners;
			TargetAnimal.AllOwnersLoaded = true;

			Mvx.IoCProvider.Resolve<IAnimalRepositoryService>().InsertOrReplaceWithChildren(TargetAnimal);
		}
	}
}
