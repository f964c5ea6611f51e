/*
 * Decides when to show a platform-provided rating dialog and reacts to the user's choice, keeping
 * all counters and timestamps in Settings. Run counts one launch per call and shows the dialog
 * once the launch and day thresholds set by a subclass are met. Run returns early, without
 * counting, when the user has opted out or no store is installed. The Handle methods form the
 * IRateMeMaybeCallback side: the positive choice opens the store and, like the negative choice,
 * stops future prompts. ForceShow skips every check.
 */
namespace Quatetro.Utils.RateMe
{
    public abstract class RateMeMaybeBase : Quatetro.Utils.RateMe.IRateMeMaybeCallback
    {
        private IRateMeMaybe m_PlatformImplementation;
        private Quatetro.Services.ICommonActionService m_CommonActionService;
        public string DialogTitle { get; set; }
        public string DialogMessage { get; set; }
        public string PositiveBtn { get; set; }
        public string NeutralBtn { get; set; }
        public string NegativeBtn { get; set; }
        public bool ShowNegativeBtn { get; set; }
        protected int MinLaunchesUntilInitialPrompt { get; set; }
        protected int MinDaysUntilInitialPrompt { get; set; }
        protected int MinLaunchesUntilNextPrompt { get; set; }
        protected int MinDaysUntilNextPrompt { get; set; }
        /// <summary>
        /// Because this starts as true, HandleCancel routes a cancel to the neutral handler.
        /// </summary>
        private bool m_HandleCancelAsNeutral = true;
        public RateMeMaybeBase(Quatetro.Utils.RateMe.IRateMeMaybe PlatformImplementation, Quatetro.Services.ICommonActionService CommonActionService)
        {
            m_PlatformImplementation = PlatformImplementation;
            m_CommonActionService = CommonActionService;
            // Defaults to true; a subclass constructor runs after this one and can turn it off.
            ShowNegativeBtn = true;
        }
        public void Run()
        {
            if (Quatetro.Utils.Settings.DontShowRateMeAgain) { return; }
            if (!m_CommonActionService.IsStoreInstalled())
            {
                MvvmCross.Logging.MvxLogExtensions.Trace(MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Logging.IMvxLog>(), "No store installed on devide.");
                return;
            }
            // Counted only after the opt-out and store checks pass, so launches without a store
            // are not counted.
            Quatetro.Utils.Settings.TotalLaunchCount++;
            Quatetro.Utils.Settings.LaunchesSinceLastRateMePrompt++;
            System.DateTime Now = System.DateTime.Now;
            // MinValue means no first-launch time has been stored yet, so the first counted launch
            // records it.
            if (Quatetro.Utils.Settings.TimeOfFirstLaunch == System.DateTime.MinValue) { Quatetro.Utils.Settings.TimeOfFirstLaunch = Now; }
            bool ShowDialog = false;
            if
            (
                Quatetro.Utils.Settings.TotalLaunchCount >= MinLaunchesUntilInitialPrompt &&
                (Now - Quatetro.Utils.Settings.TimeOfFirstLaunch) >= new System.TimeSpan(MinDaysUntilInitialPrompt, 0, 0, 0)
            )
            {
                // With RateMeMaybe's values, the 20th counted launch shows the first prompt
                // because no prompt time is stored yet. Later prompts need at least 20 launches
                // since the last one and 7 days: 20 launches in 3 days still wait until day 7.
                if
                (
                    Quatetro.Utils.Settings.TimeOfLastRateMePrompt == System.DateTime.MinValue ||
                    (
                        Quatetro.Utils.Settings.LaunchesSinceLastRateMePrompt >= MinLaunchesUntilNextPrompt &&
                        (Now - Quatetro.Utils.Settings.TimeOfLastRateMePrompt) >= new System.TimeSpan(MinDaysUntilNextPrompt, 0, 0, 0)
                    )
                )
                {
                    // The counters are reset before the dialog is shown, so a dismissed dialog
                    // still counts as a prompt.
                    Quatetro.Utils.Settings.TimeOfLastRateMePrompt = Now;
                    Quatetro.Utils.Settings.LaunchesSinceLastRateMePrompt = 0;
                    ShowDialog = true;
                }
            }
            if (ShowDialog)
            {
                m_PlatformImplementation.ShowDialog();
            }
        }
        public void ForceShow()
        {
            m_PlatformImplementation.ShowDialog();
        }
        public void HandlePositiveChoice()
        {
            Quatetro.Utils.Settings.DontShowRateMeAgain = true;
            m_CommonActionService.ShowStore();
        }
        public void HandleNeutralChoice()
        {
        }
        public void HandleNegativeChoice()
        {
            Quatetro.Utils.Settings.DontShowRateMeAgain = true;
        }
        public void HandleCancel()
        {
            if (m_HandleCancelAsNeutral)
            {
                this.HandleNeutralChoice();
            } else
            {
                this.HandleNegativeChoice();
            }
        }
    }
}
