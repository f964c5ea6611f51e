using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using MvvmCross.Plugin.Network;
using MvvmCross.Plugin.Network.Rest;
using Echo.Entities;
using Echo.Contracts;

namespace Echo.Services.Network.ChangeData
{
	/// <summary>
	/// A server change plus its local counterpart. m_RequestData becomes the request body, while
	/// m_EntityData is the local entity and supplies the ID for update and delete paths.
	/// </summary>
	public abstract class ChangeBase<EntityDataT>
		where EntityDataT : EntityAbstract, new()
	{
		protected ICapabilityType m_CapabilityType;
		protected object m_RequestData;
		protected EntityDataT m_EntityData;

		public bool UseRepository { get; set; } = true;

		public ChangeBase(ICapabilityType CapabilityType, object RequestData, EntityDataT EntityData)
		{
			m_CapabilityType = CapabilityType;
			m_RequestData = RequestData;
			m_EntityData = EntityData;
		}

		abstract public MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder);

		/// <summary>
		/// Applies the change to the local repository
		/// </summary>
		/// <param name="Repository">Repository for the entity to update.</param>
		virtual public void SaveDataInRepository(IRepositoryService<EntityDataT> Repository)
		{
		}

		/// <summary>
		/// Handles childs of a class that are referencing the parent to make querys on them fullfilling.
		/// </summary>
		virtual public void HandleChildDependencies()
		{

		}

		/// <summary>
		/// Updates the Primary key of an entity. When no primary key as int can be given please override this method
		/// </summary>
		/// <param name="Result">Result.</param>
		virtual public void UpdatePrimaryKey(ChangeResult Result)
		{
			
		}
	}
}
