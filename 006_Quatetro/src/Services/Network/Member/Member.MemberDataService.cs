/*
 * Fetches member profiles and caches them for a month. QueryMember_ByID changes how a member is
 * saved and read back. On save, each result gets the member's id, Animals becomes a list of ids,
 * and those animals are upserted into the LiteDB animal collection. On read, results are linked
 * back to the member and the animals are reloaded by id. Get also copies the signed-in user's
 * name, thumbnail and role into Settings. ChangeProfilePic PUTs a file hash and ident to
 * "members/{id}/profile" without touching the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using MvvmCross.Logging;
using Quatetro.Services.Repository;
using Quatetro.Domains;
using Echo;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.QueryData;
using Echo.Services.Network.Builder;
using Settings = Enigma.Helpers.Settings;
using LiteDB;
using Echo.Services.Repository;
using Echo.Services.Network.ChangeData;
using Newtonsoft.Json;
using MvvmCross.Plugin.Network.Rest;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Member
{
    public class MemberDataService : DataService<Domains.Member>, IMemberDataService
    {
        public class QueryMember_ByID : QueryItem_ByID<Domains.Member>
		{
            public QueryMember_ByID(IRequestable CapabilityType, int NeededID)
                : base(CapabilityType, NeededID)
			{
			}

			public override Domains.Member Find(IRepositoryService<Domains.Member> Repository)
			{
                // base.Find returns the stored member, which holds only Member_ID on each result
                // and only ids for its animals.
                var member = base.Find(Repository);
				if (member != null)
				{
					if (member.Results != null)
					{
						foreach (MemberResult result in member.Results)
						{
							// Restores the object reference that SaveDataInRepository reduced to
							// Member_ID.
							result.Member = member;
						}
					}

					if (member.Animal_IDs != null)
					{
						// Matches every stored animal whose "_id" is in Animal_IDs. An id with no
						// stored animal adds nothing to the list.
						member.Animals = DBHelper.Connection.GetCollection<Domains.Animal>()
					                                        .Find(Query.In("_id", member.Animal_IDs.Select(id => new BsonValue(id))))
						                                    .ToList();
					}
				}
				return member;
			}

			public override void SaveDataInRepository(IRepositoryService<Domains.Member> Repository, Domains.Member data)
			{
				if (data != null)
				{
					if (data.Results != null)
					{
						foreach (MemberResult result in data.Results)
						{
                            // The back-reference is stored as the member's id.
                            result.Member_ID = data.ID;
						}
					}
					if (data.Animals != null)
					{
                        // The member keeps only the ids. The animals themselves go into their own
                        // collection, where Find reloads them.
                        data.Animal_IDs =   data.Animals
                                                .Select(e => e.ID)
                                                .ToList();

                        DBHelper.Connection.GetCollection<Domains.Animal>().Upsert(data.Animals);
					}
				}
                // Runs after the results and animal ids are set, so the stored member already
                // holds them.
                base.SaveDataInRepository(Repository, data);
            }
		}

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public MemberDataService(Echo.Services.Network.IMvxJsonRestClient restClient, IMemberRepositoryService repository, IRequestBuilderService builder)
			: base(restClient, repository, builder)
		{
            this.CacheDuration = Echo.Contracts.CacheDuration.ONE_MONTH;
			// The default size that ResourcePath puts in the "dim" parameter.
			this.ImageDim = ImageDimension.DIM_Types.DIM_250_188;
		}

		public Task<Domains.Member> GetUserProfile (bool IgnoreCache)
		{
			return Get(Settings.UserId, IgnoreCache);
		}

		public Task<Domains.Member> Get(int id, bool IgnoreCache)
		{
			var task = this.Get(new QueryMember_ByID(this, id), IgnoreCache);

			// store user data, in case we need to display the profile
			if (id == Settings.UserId)
			{
				// Runs only when the fetch succeeds. The caller gets the original task, so
				// Settings may be updated after the caller has already resumed.
				task.ContinueWith((t) => {
					var member = t?.Result;
					if (member != null)
					{
						Settings.UserName = member.Name;
						Settings.UserImage = member.Thumbnail;
						Settings.UserRole = member.AccountType_Value;
					}
				}, TaskContinuationOptions.OnlyOnRanToCompletion);
			}

			return task;
		}

		/// <summary>
		/// Serialized as {"files":[hash],"ident":ident}; ChangeProfilePic always sends a single
		/// hash.
		/// </summary>
		public class UploadPackage
		{
			[JsonProperty("files")]
			public List<string> Hashes { get; set; }

			[JsonProperty("ident")]
			public string Ident { get; set; }
		}

		public class UploadProfilePicItem : CreateItem<Domains.Member>
		{
			public UploadProfilePicItem(Echo.Contracts.ICapabilityType CapabilityType, object RequestData, Domains.Member EntityData)
				: base(CapabilityType, RequestData, EntityData)
			{

			}

			/// <summary>
			/// Empty on purpose: a picture change stores nothing locally.
			/// </summary>
			public override void SaveDataInRepository(IRepositoryService<Domains.Member> Repository)
			{
			}

			public override MvxRestRequest BuildRestRequest(IRequestBuilderService RequestBuilder)
			{
				// Uses the id of the member passed in, not Settings.UserId.
				var request = RequestBuilder.BuildRestRequest(String.Format("members/{0}/profile", m_EntityData.ID), RequestBuilderServiceCore.RequestTypes.Put, m_RequestData);

				return request;
			}
		}

		string IRequestable.ResourcePath(int id)
		{
			// For id 5 this gives "users/5?dim=", followed by the name of ImageDim.
			return $"users/{id}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
		}

        public async Task<ChangeResult> ChangeProfilePic (Domains.Member member, string hash, string ident)
        {
			var uploadPackage = new UploadPackage { Hashes = new List<string> { hash }, Ident = ident };
			var updateItem = new UploadProfilePicItem(this, uploadPackage, member);

			// IgnoreRepository is true, so only the server result comes back and the cached member
			// is unchanged.
			return await Change(updateItem, IgnoreRepository:true);
        }


	}
}
