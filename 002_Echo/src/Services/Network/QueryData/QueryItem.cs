/*
 * Base for single-entity queries: subclasses say how to find and save the entity, and
 * ShouldUseCache accepts a cached entity only when the capability is ICacheable.
 */
using System;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network.Builder;
using Echo.Services.Repository;
using MvvmCross.Base;
using MvvmCross.Plugin.Network;
using MvvmCross.Plugin.Network.Rest;

namespace Echo.Services.Network.QueryData
{
	public abstract class QueryItem<T> : QueryBase where T: EntityAbstract, new()
	{
		public QueryItem(ICapabilityType CapabilityType) : base(CapabilityType)
		{
			
		}

		abstract public T Find(IRepositoryService<T> Repository);
		abstract public void SaveDataInRepository(IRepositoryService<T> Repository, T data);

		public virtual void ResolveChildDependencies(T data)
		{

		}

		public virtual bool ShouldUseCache(T cached_entity, CacheDuration Cache_Duration)
		{
			if (m_CapabilityType is ICacheable && cached_entity != null)
			{
				// The entity is fresh if it was stamped within the last Cache_Duration seconds; a
				// null entity or a non-cacheable capability gives false.
				return (cached_entity.Timestamp > DateTime.Now.Subtract(TimeSpan.FromSeconds((int)Cache_Duration)));
			}
			return false;
		}
	}
}
