/*
 * Query for a whole collection: it reads every entity from the repository, builds a GET to the
 * capability's collection path, and stores fetched items with insert-or-replace. ShouldUseCache
 * decides whether the cached list is fresh enough to skip the network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using MvvmCross.Base;
using MvvmCross.Plugin.Network;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.QueryData
{
	public class QueryCollection<T> : QueryBase where T : EntityAbstract, new()
	{
		public QueryCollection(ICollectable CapabilityType) : base(CapabilityType)
		{
		}

		public virtual List<T> Find(IRepositoryService<T> Repository)
		{
			return Repository.FindAll();
		}

		public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
		{
			return RequestBuilder.Collection(m_CapabilityType as ICollectable);
		}

		public virtual void SaveDataInRepository(IRepositoryService<T> Repository, List<T> data)
		{
			foreach (var itemT in data)
			{
				Repository.InsertOrReplace(itemT);
			}
		}

		public virtual void ResolveChildDependencies(List<T> data)
		{

		}

		public virtual bool ShouldUseCache(List<T> cached_entities, CacheDuration Cache_Duration)
		{
			// An empty cache is never used.
			if (cached_entities.Count() == 0)
				return false;

			foreach (var item in cached_entities)
			{
				// the cache is only used when the capability is cachable and the data is not too old
				if (m_CapabilityType is ICacheable)
				{
					// Every item must be newer than now minus Cache_Duration seconds; one stale
					// item, or a capability that is not ICacheable, makes the result false. With a
					// 60-second duration, for example, an item stamped 90 seconds ago fails the
					// check.
					if (item.Timestamp > DateTime.Now.Subtract(TimeSpan.FromSeconds((int)Cache_Duration)))
					{
						continue;
					}
				}

				return false;
			}

			return true;
		}
	}
}
