/*
 * Paginated collection query with no behaviour of its own; it passes the same capability, limit
 * and offset straight to QueryCollection_Paginable.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using MvvmCross.Base;
using MvvmCross.Plugin.Network;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.QueryData
{
	public class QueryCollection_Meta_Paginable<T> : QueryCollection_Paginable<T> where T : EntityAbstract, new()
	{
		public QueryCollection_Meta_Paginable(IPaginatable CapabilityType, int limit, int offset) : base(CapabilityType, limit, offset)
		{
		}
	}
}
