/*
 * Describes a rating prompt: the dialog's title, message and button texts, whether the negative
 * button appears, a handler for each choice and for cancel, a Run entry point, and the
 * IRateMeMaybe that displays it.
 */
namespace Joker.Utils.RateMe
{
    public interface IRateMeMaybeDefinition
    {
        string DialogTitle { get; }
        string DialogMessage { get; }
        string PositiveBtn { get; }
        string NegativeBtn { get; }
        string NeutralBtn { get; }

        bool ShowNegativeBtn { get; }

        void HandlePositiveChoice();
        void HandleNeutralChoice();
        void HandleNegativeChoice();
        void HandleCancel();

        void Run();

        IRateMeMaybe Implementation { get; set; }
    }
}
