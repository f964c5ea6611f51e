namespace Quatetro.Listener
{
    /// <summary>
    /// Lets a view model tell its view that its data changed.
    /// </summary>
    public interface IViewCallbackListener
    {
        /// <summary>
        /// Called when the list of radar members has been updated.
        /// </summary>
        void MemberListUpdated();
    }
}
