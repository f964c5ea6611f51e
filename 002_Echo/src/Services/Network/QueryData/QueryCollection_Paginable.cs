/*
 * Collection query restricted to one page: Limit and Offset go both to the repository's Paginate
 * and to the capability's paged collection path. Saving still inserts or replaces each fetched
 * item.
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
	public class QueryCollection_Paginable<T> : QueryCollection<T> where T : EntityAbstract, new()
	{
		public int Limit { get; set; }
		public int Offset { get; set; }

		public QueryCollection_Paginable(IPaginatable CapabilityType, int limit, int offset) : base(CapabilityType)
		{
			Limit = limit;
			Offset = offset;
		}

		public override List<T> Find(IRepositoryService<T> Repository)
		{
			// Only a repository that also implements IPaginableRepositoryService can answer; any
			// other throws.
			if (Repository is IPaginableRepositoryService<T>)
			{
				return ((IPaginableRepositoryService<T>)Repository).Paginate(Limit, Offset);
			}
			else
			{
				throw new Exception("Paginable RepositoryService needed");
			}
		}

		public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
		{
			return RequestBuilder.Collection(Limit, Offset, m_CapabilityType as IPaginatable);
		}

		public override void SaveDataInRepository(IRepositoryService<T> Repository, List<T> data)
		{
			foreach (var itemT in data)
			{
				Repository.InsertOrReplace(itemT);
			}
		}

		public override bool ShouldUseCache(List<T> cached_entities, CacheDuration Cache_Duration)
		{
			// Fewer cached items than Limit count as an incomplete page, so the network is used:
			// Limit 20 with 12 cached returns false before the age check.
			if (cached_entities.Count() < Limit)
				return false;

			return base.ShouldUseCache(cached_entities, Cache_Duration);
		}
	}
}
