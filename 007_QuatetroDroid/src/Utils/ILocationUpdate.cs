using System.Threading.Tasks;

namespace Quatetro.Droid.Utils
{
    /// <summary>
    /// Receives the location fixes that GpsLocator accepts.
    /// </summary>
    public interface ILocationUpdate
    {
        Task OnLocationUpdate(double lat, double lng, bool updateFetchTime);
    }
}
