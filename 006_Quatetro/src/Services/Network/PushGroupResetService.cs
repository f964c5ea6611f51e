/*
 * Sends push reset requests for one group, for the current user or for a user by ID, each as an
 * update of a placeholder entity through the inherited Change call. Each Reset method first stores
 * its kind of reset in a shared mode field. UpdatePath reads that field to pick the request path,
 * so the mode is set before Change runs.
 */
using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Entities;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.ChangeData;
using Echo.Services.Network.QueryData;

namespace Quatetro.Services.Network
{
    /// <summary>
    /// Placeholder entity whose only content is the ID that UpdatePath puts into the path.
    /// </summary>
    public class DummyEntity : EntityAbstract
    {
        public override int ID { get; set; }

        public DummyEntity()
        {
            
        }
    }

    public class PushGroupResetService : OnlineDataService<DummyEntity>, IUpdateable, INetworkable, Echo.Contracts.ICapabilityType, IPushGroupResetService
    {
        private const string BASE_URL = "push/reset";

        private enum PushResetType
        {
            SingleGroup,
            CurrentUser,
            UserById
        }

        /// <summary>
        /// Written by every Reset method just before Change; UpdatePath reads whichever value was
        /// written last.
        /// </summary>
        private PushResetType m_ResetType;

        public PushGroupResetService(IMvxJsonRestClient restClient, IRequestBuilderService builder) : base(restClient, builder)
        {
        }

        /// <summary>
        /// Example: after ResetGroupPush(7) the mode is SingleGroup and the path is push/reset/7.
        /// </summary>
        public string UpdatePath(int id)
        {
            switch(m_ResetType)
            {
                case PushResetType.SingleGroup: return $"{BASE_URL}/{id}";
                case PushResetType.CurrentUser: return $"{BASE_URL}user";
                case PushResetType.UserById:    return $"{BASE_URL}user/{id}";    
                default: return "";
            }
        }

        public Task<ChangeResult> ResetGroupPush(int id)
        {
            m_ResetType = PushResetType.SingleGroup;
            return Change(new UpdateItem<DummyEntity>(this, null, new DummyEntity() { ID = id }), false, false);
        }

        public Task<ChangeResult> ResetUser()
        {
            m_ResetType = PushResetType.CurrentUser;
            return Change(new UpdateItem<DummyEntity>(this, null, new DummyEntity() { ID = 0 }), false, false);
        }

        public Task<ChangeResult> ResetUser(int id)
        {
            m_ResetType = PushResetType.UserById;
            return Change(new UpdateItem<DummyEntity>(this, null, new DummyEntity() { ID = id }), false, false);
        }
    }
}
