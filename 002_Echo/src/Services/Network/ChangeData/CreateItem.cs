using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.ChangeData
{
	/// <summary>
	/// Creates the entity on the server and inserts it locally. It needs EntityRemote, whose ID can
	/// be assigned.
	/// </summary>
	public class CreateItem<EntityDataT> : CreateItemOnline<EntityDataT> where EntityDataT : EntityRemote, new()
	{
		public bool ShouldUpdatePrimaryKey { get; set; } = true;

		public CreateItem(ICapabilityType CapabilityType, object RequestData, EntityDataT EntityData) : base(CapabilityType, RequestData, EntityData)
		{

		}

		public override void SaveDataInRepository(IRepositoryService<EntityDataT> Repository)
		{
			Repository.Insert(m_EntityData);
		}

		/// <summary>
		/// Updates the Primary key of an entity. When no primary key as int can be given please override this method.
		/// If you dont want to set primary keys, please set "ShouldUpdatePrimaryKey" to false.
		/// </summary>
		/// <param name="Result">Result.</param>
		public override void UpdatePrimaryKey(ChangeResult Result)
		{
			// The ID is kept when the flag is off, the result is missing or an error, or NewID is
			// 0.
			if (this.ShouldUpdatePrimaryKey && Result != null && !Result.IsError && Result.NewID != 0)
			{
				m_EntityData.ID = Result.NewID;
			}
		}
	}
}
