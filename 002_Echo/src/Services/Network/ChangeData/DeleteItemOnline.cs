/*
 * Server-only delete change: builds a DELETE to the capability's path for the entity's ID, with
 * the request data as body. A capability that is not IDeletable becomes null, and the builder then
 * throws.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.ChangeData
{
	public class DeleteItemOnline<EntityDataT> : ChangeBase<EntityDataT> where EntityDataT : EntityAbstract, new()
	{
		public DeleteItemOnline(ICapabilityType CapabilityType, object RequestData, EntityDataT EntityData) : base(CapabilityType, RequestData, EntityData)
		{
		}

		public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
		{
			return RequestBuilder.Delete(m_EntityData.ID, m_CapabilityType as IDeletable, m_RequestData);
		}
	}
}
