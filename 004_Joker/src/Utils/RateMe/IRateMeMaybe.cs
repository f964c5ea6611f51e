/*
 * Shows a rating prompt dialog.
 */
namespace Joker.Utils.RateMe
{
    public interface IRateMeMaybe
    {
        void ShowDialog();
    }
}
