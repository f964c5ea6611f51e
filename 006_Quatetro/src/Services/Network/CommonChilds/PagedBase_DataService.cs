/*
 * Paged form of the child data service. Subclasses supply a path builder that also takes a limit
 * and an offset. The one-page path that the base class asks for is routed into that builder with
 * MaxLoadCount as the limit and offset 0. CollectionPath(limit, offset) fills in the stored parent
 * ID and the current ImageDim. The repository given to the constructor must be paginable.
 */
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;

using Quatetro.Services.Repository;
using Echo.Services.Network.Builder;
using Quatetro.Utils;

namespace Quatetro.Services.Network.CommonChilds
{
    public abstract class PagedBase_DataService<TChild> : ChildsBase_DataService<TChild>, IPaginatable
        where TChild : EntityAbstract, new()
    {
        public abstract string GenerateCollectionPath(
            int                         Parent_Data_ID,
            int                         limit,
            int                         offset,
            ImageDimension.DIM_Types    DimType
        );
    
        // <MaxLoadCount>
        public int MaxLoadCount { get; set; }
        // </MaxLoadCount>


        public PagedBase_DataService(
                IMvxJsonRestClient              restClient,
                IPaginableRepositoryService<TChild>   repository,
                IRequestBuilderService          builder
            ) : base(restClient, repository, builder)
        {
            // Default page size. With parent 7, the unpaged GenerateCollectionPath(7, dim) becomes
            // GenerateCollectionPath(7, 10, 0, dim).
            MaxLoadCount    =   10;
        }

        public string CollectionPath(int limit, int offset) =>
            GenerateCollectionPath(m_Parent_Data_ID, limit, offset, ImageDim);
        
        /// <summary>
        /// Closes the base class's abstract builder. Subclasses then implement only the paged
        /// overload, and the plain CollectionPath() asks for the first MaxLoadCount items.
        /// </summary>
        public override string GenerateCollectionPath(int Parent_Data_ID, ImageDimension.DIM_Types DimType) =>
            GenerateCollectionPath(Parent_Data_ID, MaxLoadCount, 0, DimType);

		bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
	}
}
