/*
 * Configures RateMeMaybeBase with a localized dialog title, message and three button texts from
 * the global Quatetro text group. It also sets the thresholds: the first prompt comes after 20
 * launches with no day minimum, later prompts need 20 more launches and at least 7 days, and the
 * negative button is hidden.
 */
namespace Quatetro.Utils.RateMe
{
    public class RateMeMaybe : RateMeMaybeBase
    {
        public RateMeMaybe(Quatetro.Utils.RateMe.IRateMeMaybe PlatformImplementation, Quatetro.Services.ICommonActionService CommonActionService, Quatetro.Services.ILangService LangService) : base(PlatformImplementation, CommonActionService)
        {
            DialogTitle = LangService.GetText("rate_me_dialog_title", "global", "Quatetro");
            DialogMessage = LangService.GetText("rate_me_dialog_message", "global", "Quatetro");
            PositiveBtn = LangService.GetText("rate_me_pos_btn", "global", "Quatetro");
            NeutralBtn = LangService.GetText("rate_me_neu_btn", "global", "Quatetro");
            NegativeBtn = LangService.GetText("rate_me_neg_btn", "global", "Quatetro");
            MinLaunchesUntilInitialPrompt = 20;
            MinDaysUntilInitialPrompt = 0;
            MinLaunchesUntilNextPrompt = 20;
            MinDaysUntilNextPrompt = 7;
            ShowNegativeBtn = false;
        }
    }
}
