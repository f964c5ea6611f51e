/*
 * Update change that adds a local step: SaveDataInRepository writes the held entity back through
 * Repository.Update, while the PATCH request comes from UpdateItemOnline.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.ChangeData
{
	public class UpdateItem<EntityDataT> : UpdateItemOnline<EntityDataT> where EntityDataT : EntityAbstract, new()
	{
		public UpdateItem(ICapabilityType CapabilityType, object RequestData, EntityDataT EntityData) : base(CapabilityType, RequestData, EntityData)
		{

		}

		public override void SaveDataInRepository(IRepositoryService<EntityDataT> Repository)
		{
			Repository.Update(m_EntityData);
		}
	}
}
