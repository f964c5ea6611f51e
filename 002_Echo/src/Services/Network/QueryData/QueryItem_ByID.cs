/*
 * Fetches one entity by ID: the repository is searched with Find(ID), the server gets a GET to the
 * capability's resource path for that ID, and a fetched entity is stored with insert-or-replace.
 * ID is settable, so the same query can be pointed at another entity.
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
	public class QueryItem_ByID<T> : QueryItem<T> where T : EntityAbstract, new()
	{
		public int ID { get; set; }

		public QueryItem_ByID(IRequestable CapabilityType, int NeededID) : base (CapabilityType)
		{
			ID = NeededID;
		}

		public override T Find(IRepositoryService<T> Repository)
		{
			return Repository.Find(ID);
		}

		public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
		{
			return RequestBuilder.Get(ID, m_CapabilityType as IRequestable);
		}

		public override void SaveDataInRepository(IRepositoryService<T> Repository, T data)
		{
			Repository.InsertOrReplace(data);
		}
	}
}
