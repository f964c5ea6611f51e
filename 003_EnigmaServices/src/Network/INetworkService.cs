/*
 * Contract for services that can report whether the network is reachable.
 */
namespace Enigma.Services.Network
{
    public interface INetworkService
    {
        bool IsNetworkReachable();
    }
}
