/*
 * Delete change that, on top of the DELETE request inherited from DeleteItemOnline, removes the
 * held entity from the local repository when SaveDataInRepository is called.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.ChangeData
{
	public class DeleteItem<EntityDataT> : DeleteItemOnline<EntityDataT> where EntityDataT : EntityAbstract, new()
	{
		public DeleteItem(ICapabilityType CapabilityType, object RequestData, EntityDataT EntityData) : base(CapabilityType, RequestData, EntityData)
		{

		}

		public override void SaveDataInRepository(IRepositoryService<EntityDataT> Repository)
		{
			Repository.Delete(m_EntityData);
		}
	}
}
