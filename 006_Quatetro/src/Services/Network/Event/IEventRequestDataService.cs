using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;

namespace Quatetro.Services.Network.Event
{
    /// <summary>
    /// Answers to event invitations, sent online only.
    /// </summary>
    public interface IEventRequestDataService : IOnlineDataService<Domains.Event>, IUpdateable, IDeletable
    {
        /// <summary>
        /// Accepts the invitation as a participant.
        /// </summary>
        Task<ChangeResult> AcceptParticipate(int Event_ID);

        /// <summary>
        /// Answers the invitation with maybe.
        /// </summary>
        Task<ChangeResult> AcceptTentative(int Event_ID);

        /// <summary>
        /// Accepts the invitation as a visitor.
        /// </summary>
        Task<ChangeResult> AcceptVisit(int Event_ID);

        /// <summary>
        /// Declines the invitation.
        /// </summary>
        Task<ChangeResult> DeleteRequest(int Event_ID);
    }
}
