/*
 * Server-only update change: builds a PATCH to the capability's update path for the entity's ID,
 * sending the request data rather than the entity as body. A capability that is not IUpdateable
 * becomes null, and the builder then throws.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.ChangeData
{
	public class UpdateItemOnline<EntityDataT> : ChangeBase<EntityDataT> where EntityDataT : EntityAbstract, new()
	{
		public UpdateItemOnline(ICapabilityType CapabilityType, object RequestData, EntityDataT EntityData) : base(CapabilityType, RequestData, EntityData)
		{
		}

		public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
		{
			return RequestBuilder.Update(m_EntityData.ID, m_CapabilityType as IUpdateable, m_RequestData);
		}
	}
}
