using Quatetro.Domains;
using RadarGame.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RadarGame.Listener
{
    /// <summary>
    /// Callback interface to handle user events like selection of allies, clicking on data points
    /// to open member details etc. Clients need to attach a concrete class of this instance with RadarModule
    /// instance.
    /// </summary>
    public interface IActionCallbackRadarGame
    {
        /// <summary>
        /// This will be raised when touch down will be detected over one or more member images.
        /// </summary>
        /// <param name="membersTouched">Members which are touched. There can be one or more overlapping images.</param>
        void OnTouchDown(List<MemberSprite> membersTouched);
        /// <summary>
        /// Will be raised when touch up will be triggered. This is normally called when all ally
        /// selection is done.
        /// </summary>
        void OnTouchUp();
        /// <summary>
        /// Raised when a touch moves over the radar. The amount moved arrives as movedBy, a float,
        /// so fractional distances reach the host unchanged. The interface fixes no unit or sign
        /// for it, so implementations should not assume pixels, density-independent units or a
        /// particular direction.
        /// </summary>
        void OnTouchMove(float movedBy);
        /// <summary>
        /// Reloads Radar with latest data points.
        /// </summary>
        Task PullToRefresh();
        /// <summary>
        /// This will be raised when data points are updated in the radar and we need to paint them.
        /// </summary>
        void AddItems();
        /// <summary>
        /// This will be raised when data points are removed from the radar and we need to delete them.
        /// </summary>
        void RemoveItems();
        /// <summary>
        /// Returns long term housing members or allies which are in the care cluster.
        /// </summary>
        /// <returns>Returns list of selected member or ally.</returns>
        List<RadarMember> GetSelectedMembers();
        /// <summary>
        /// Raised when the members shown in the radar have been filtered.
        /// </summary>
        void FilteredMembers();
        /// <summary>
        /// Determines the screen density of the device.
        /// </summary>
        DensityType DetermineDensity();
        /// <summary>
        /// This will be raised when pinch zoom starts.
        /// </summary>
        void OnPinchZoomStarts();
        /// <summary>
        /// This will be raised when pinch zoom ends.
        /// </summary>
        void OnPinchZoomEnds();
        /// <summary>
        /// Converts to current device pixel. This will be useful to draw Radar on different screen densities
        /// and smaller or large screens.
        /// </summary>
        /// <param name="px">Pixels required</param>
        /// <returns>Returns converted pixels</returns>
        float ConvertPixelForDevice(int px);
        /// <summary>
        /// For debugging and logging purpose.
        /// </summary>
        /// <param name="tag">The tag is a part of exception besides stack trace. This can be the 
        /// JNI class or C# class</param>
        /// <param name="methodName">Name of the method where exception is called.</param>
        /// <param name="message">Exception message.</param>
        void ShowErrorLog(string tag, string methodName, string message);
        /// <summary>
        /// Activates Radar centering it on map.
        /// </summary>
        void ActivateRadar();
    }
}
