/*
 * Describes a create change: its request is a POST to the capability's create path, with the
 * stored request data as body. Nothing is written locally, since SaveDataInRepository keeps the
 * base no-op.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.ChangeData
{
	public class CreateItemOnline<EntityDataT> : ChangeBase<EntityDataT> where EntityDataT : EntityAbstract, new()
	{
		public CreateItemOnline(ICapabilityType CapabilityType, object RequestData, EntityDataT EntityData) : base(CapabilityType, RequestData, EntityData)
		{
		}

		public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
		{
			return RequestBuilder.Create(m_CapabilityType as ICreatable, m_RequestData);
		}
	}
}
