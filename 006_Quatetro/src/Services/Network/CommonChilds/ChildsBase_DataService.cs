/*
 * Base class for data services that load child entities of one parent record. Each subclass turns
 * a parent ID and an image dimension into a request path. CollectionPath calls that with the
 * parent ID held in m_Parent_Data_ID and the current ImageDim, so the ID must be stored before a
 * path is built. ImageDim starts at DIM_205_205_MIN.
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
    public abstract class ChildsBase_DataService<TChild> : DataService<TChild>, IChildsBase_DataService<TChild>
        where TChild : EntityAbstract, new()
    {
        /// <summary>
        /// Parent ID read by CollectionPath. It stays 0 until a subclass sets it, for example
        /// Childs_DataService.GetCollection(int, bool).
        /// </summary>
        protected       int         m_Parent_Data_ID;


    
        public abstract string GenerateCollectionPath(
            int                     Parent_Data_ID,
            ImageDimension.DIM_Types DimType
        );
    
        public ImageDimension.DIM_Types ImageDim { get; set; }


        public ChildsBase_DataService(
                IMvxJsonRestClient              restClient,
                IRepositoryService<TChild>      repository,
                IRequestBuilderService          builder
            ) : base(restClient, repository, builder)
        {
            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }

        /// <summary>
        /// Reads the field and the property at call time, so later changes to either show up in the
        /// next path.
        /// </summary>
        public string CollectionPath() => GenerateCollectionPath(m_Parent_Data_ID, ImageDim);

		bool INetworkable.CanRequest { get => base.CanRequest; set => base.CanRequest = value; }
    }
}
