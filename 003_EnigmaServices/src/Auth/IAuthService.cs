/*
 * Contract for signing a device in: register or update its details, authenticate, log out, and
 * check whether it is authorized.
 */
using System.Threading.Tasks;
using Enigma.Services.Network;

namespace Enigma.Services.Auth
{
    public interface IAuthService : INetworkService
    {
        bool IsAuthorized();
        Task TryRegister(Platform_Types Platform, string UserName, string Password, string Description, string Notes, int ApplicationVersion, string DeviceToken = null);
        Task TryUpdate(Platform_Types Platform, string Description, string Notes, int ApplicationVersion, string DeviceToken = null);
        Task TryAuth();
        Task TryLogout();
    }
}
