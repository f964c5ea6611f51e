using System.Threading.Tasks;
using Echo.Services.Network.ChangeData;

namespace Quatetro.Services.Network
{
    /// <summary>
    /// Resets the server's push notification counters.
    /// </summary>
    public interface IPushGroupResetService
    {
        /// <summary>
        /// Resets the push notifications of the given group.
        /// </summary>
        Task<ChangeResult> ResetGroupPush(int id);

        /// <summary>
        /// Resets the push notifications of the signed-in user.
        /// </summary>
        Task<ChangeResult> ResetUser();
    }
}
