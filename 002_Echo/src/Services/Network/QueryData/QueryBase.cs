/*
 * Base for read queries. It holds the capability that decides which URL a query targets and leaves
 * building the request to subclasses; UseRepository defaults to true.
 */
using Echo.Contracts;
using Echo.Services.Network.Builder;
using MvvmCross.Plugin.Network;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.QueryData
{
	public abstract class QueryBase
	{
		protected ICapabilityType m_CapabilityType;

		public bool UseRepository { get; set; } = true;

		public QueryBase(ICapabilityType CapabilityType)
		{
			m_CapabilityType = CapabilityType;
		}

		abstract public MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder);
	}
}
