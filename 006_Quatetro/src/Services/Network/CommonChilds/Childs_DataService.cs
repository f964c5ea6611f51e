/*
 * Adds collection loading to the child data service. The parent-ID overload stores the ID in the
 * shared m_Parent_Data_ID field. It then calls the single-argument GetCollection through the
 * ICollectable_AsTask interface. That method sends a QueryCollection with repository use turned
 * off, and the request path is built from the stored ID by CollectionPath.
 */
using System.Collections.Generic;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Services.Repository;

using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Quatetro.Domains;
using Echo.Services.Network.Builder;
using Newtonsoft.Json.Converters;
using Echo.Services.Network.ChangeData;

namespace Quatetro.Services.Network.CommonChilds
{
	public abstract class Childs_DataService<TChild> : ChildsBase_DataService<TChild>, IChilds_DataService<TChild>
		where TChild : EntityAbstract, new()
	{

		public Childs_DataService(
				IMvxJsonRestClient              restClient,
				IRepositoryService<TChild>      repository,
				IRequestBuilderService          builder
			) : base(restClient, repository, builder)
		{
		}


		// <GetCollection>
		public virtual Task<List<TChild>> GetCollection(
			bool                    IgnoreCache
		)
		{

			// The query is built with this service as its capability and with UseRepository set to
			// false; IgnoreCache is passed on unchanged to the base GetCollection.
			return GetCollection(
				new QueryCollection<TChild>(this)
				{
					UseRepository	=	false
				},
				IgnoreCache
			);
		}

		
		public Task<List<TChild>> GetCollection(
			int                     Parent_Data_ID,
			bool                    IgnoreCache
		)
		{
			// The ID must be stored first, because CollectionPath reads the field, not a
			// parameter, when the request path is built.
			m_Parent_Data_ID	=	Parent_Data_ID;
			

			// Calling through ICollectable_AsTask<TChild> reaches whatever that interface maps
			// GetCollection(bool) to, including a subclass override, and it runs with the parent
			// ID just stored.
			return (this as ICollectable_AsTask<TChild>)
				.GetCollection(IgnoreCache);
		}

		bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
	}
}
