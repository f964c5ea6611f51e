/*
 * Contracts for showing a rating dialog and for callbacks on positive, neutral, negative or
 * cancelled choices.
 */
namespace Quatetro.Utils.RateMe
{
    public interface IRateMeMaybe
    {
        void ShowDialog();
    }
    
    public interface IRateMeMaybeCallback
    {
        void HandlePositiveChoice();

        void HandleNeutralChoice();

        void HandleNegativeChoice();

        void HandleCancel();
    }
}
