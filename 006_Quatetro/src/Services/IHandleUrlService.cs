using System;
using System.Threading.Tasks;

namespace Quatetro.Services
{
    /// <summary>
    /// Opens the screen that an app link points to.
    /// </summary>
    public interface IHandleUrlService
    {
        /// <summary>
        /// Navigates to the screen named by the link; returns whether the navigation took place.
        /// </summary>
        Task<bool> NavigateToRequestedUrl(Uri uri);
    }
}
