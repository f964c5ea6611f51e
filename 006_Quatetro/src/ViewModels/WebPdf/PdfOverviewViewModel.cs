/*
 * Drives the screen that lists the purchasable rules PDFs. The constructor shows either an intro
 * or the list, depending on whether any rule is already fully bought. LoadData fetches the rules
 * collection and builds one PdfContainer per entry, passing on the services and the purchase
 * delegates. The containers call back here to open the PDF viewer or the description page and to
 * report purchase results. EvaluatePurchaseState turns those results into Settings writes and
 * toasts. Restored purchases arrive through ProcessRestoreCommand and are matched to containers by
 * product ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Quatetro.Services;
using Quatetro.Services.Network.Download;
using Quatetro.Services.Network.Rules;
using Quatetro.Services.Workflow;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Dialog;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation.EventArguments;
using Plugin.InAppBilling.Abstractions;
using Plugin.Toasts;

namespace Quatetro.ViewModels.WebPdf
{
	public class PdfOverviewViewModel : BaseJobRefreshViewModel
    {
		private readonly string settingsKey = Settings.ipoRev;
		/// <summary>
		/// These services are resolved from the MvvmCross IoC container when the view model is
		/// constructed, so they must be registered before then.
		/// </summary>
		private IRulesService ruleService = Mvx.IoCProvider.Resolve<IRulesService>();
		private IDownloadService _downloadService = Mvx.IoCProvider.Resolve<IDownloadService>();
		private ILangService _langService = Mvx.IoCProvider.Resolve<ILangService>();
		private IToastNotificator _toastNotif = Mvx.IoCProvider.Resolve<IToastNotificator>();
		/// <summary>
		/// LoadData replaces the whole list instead of changing it in place, so bindings see one
		/// change per load.
		/// </summary>
		private List<PdfContainer> _formulare = new List<PdfContainer>();
		private bool _isBusy;
		/// <summary>
		/// Starts visible, but the constructor sets both visibility flags from the Settings store.
		/// </summary>
		private bool _introVisibility = true;
		private bool _rulesListVisibility;

        public PdfOverviewViewModel()
        {
            BoughtRuleExist();
        }

        /// <summary>
        /// These delegates are copied into each container when LoadData builds it, so they must be
        /// set before LoadData runs; changing them later does not reach existing containers.
        /// </summary>
        public Action<PdfContainer> BuyAction { get; set; }
        public Action<PdfContainer> RegisterAction { get; set; }
		public Action RestoreAction { get; set; }
		public Action<PdfContainer> DescriptionAction { get; set; }
        public List<PdfContainer> Container
        {
            get { return _formulare; }
            set
            {
                _formulare = value;
                RaisePropertyChanged(() => Container);
            }
        }
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        public bool IntroVisibility
        {
            get { return _introVisibility; }
            set
            {
                _introVisibility = value;
                RaisePropertyChanged(() => IntroVisibility);
            }
        }
        public bool RulesListVisibility
        {
            get { return _rulesListVisibility; }
            set
            {
                _rulesListVisibility = value;
                RaisePropertyChanged(() => RulesListVisibility);
            }
        }
        public string ContinueString
        {
            get { return _langService.GetText("btn_continue", typeof(PdfOverviewViewModel).Name, "Quatetro"); }
        }
		public string RestoreString
		{
			get { return _langService.GetText("btn_restore", typeof(PdfOverviewViewModel).Name, "Quatetro"); }
		}

		public ICommand ShowPdfListCommand
		{
			get { return new MvxCommand(() => ShowPdfList()); }
		}
        public ICommand RestorePurchasesCommand
        {
            get { return new MvxCommand(() => RestorePurchases()); }
        }
        /// <summary>
        /// Each read returns a new command that takes a list of purchases as its parameter.
        /// </summary>
        public ICommand ProcessRestoreCommand
        {
            get 
            {
                return new MvxCommand<IEnumerable<InAppBillingPurchase>>
                (
                    description => ProcessRestoreResult(description)
                );
            }
        }

		public void RestorePurchases()
		{
			RestoreAction?.Invoke();
		}
        /// <summary>
        /// Only purchases in the Purchased state are stored. Each is mapped to a key through its
        /// product ID and saved for every container with that key, which re-runs that container's
        /// Init. An empty list opens a confirm dialog with the restore texts instead; a null list
        /// throws at Any.
        /// </summary>
        private void ProcessRestoreResult(IEnumerable<InAppBillingPurchase> description)
        {
            if (description.Any())
            {
                foreach (var item in description)
                {
                    if (item.State == PurchaseState.Purchased)
                    {
                        foreach (PdfContainer container in Container)
                        {
                            if (GetKeyFromProduktId(item.ProductId) == container.Key)
                            {
                                SaveInSettings(container, item);
                            }
                        }
                    }
                }
            }
            else
            {
                string title = _langService.GetText("btn_restore", typeof(PdfOverviewViewModel).Name, "Quatetro");
                string message = _langService.GetText("err_restore_nothing_message", typeof(PdfOverviewViewModel).Name, "Quatetro");

                string addText = _langService.GetText("inf_additional_content", typeof(PdfOverviewViewModel).Name, "Quatetro");
                ShowDialog(title, message, addText);
            }
        }
        /// <summary>
        /// The navigation is awaited inside async void, so callers return at the first await
        /// without waiting for the dialog.
        /// </summary>
        public async void ShowDialog(string title, string message, string addText)
        {
            await NavigationService.Navigate<ConfirmDialogViewModel, ConfirmDialogViewModel.InitParameter>(new ConfirmDialogViewModel.InitParameter
            {
                Title = title,
                Message = message,
                AddText = addText
            });
        }
        private void DialogCallback()
        {
            
        }
        /// <summary>
        /// Checks the four names in enum order and returns the first one the product ID contains,
        /// e.g. an ID containing "agility" gives "agility". An ID containing none gives an empty
        /// string, which matches no container with a non-empty key.
        /// </summary>
        private string GetKeyFromProduktId(string produktId)
        {
            if (produktId.Contains(PdfContainer.RulesType.ipo.ToString()))
            {
                return PdfContainer.RulesType.ipo.ToString();
            }
            if (produktId.Contains(PdfContainer.RulesType.agility.ToString()))
            {
                return PdfContainer.RulesType.agility.ToString();
            }
            if (produktId.Contains(PdfContainer.RulesType.mondioring.ToString()))
            {
                return PdfContainer.RulesType.mondioring.ToString();
            }
            if (produktId.Contains(PdfContainer.RulesType.obedience.ToString()))
            {
                return PdfContainer.RulesType.obedience.ToString();
            }

            return "";
        }

        private void ShowPdfList()
        {
			IntroVisibility = false;
			RulesListVisibility = true;
        }
        /// <summary>
        /// IsBusy covers the fetch; a null result ends the load with Container unchanged. Each
        /// PdfContainer runs Init in its constructor, before the object initializer assigns the
        /// delegates, which works because Init does not use them. The list is assigned only after
        /// all containers exist.
        /// </summary>
        public override async void LoadData(bool IgnoreCache)
        {
            base.LoadData(IgnoreCache);

            IsBusy = true;
            var rules = await ruleService.GetRulesCollection();

            if (rules == null) { IsBusy = false; return; }

            List<PdfContainer> container = new List<PdfContainer>();
            foreach (var keyValuePair in rules)
            {
                container.Add(
                    new PdfContainer(_downloadService, _langService, _toastNotif, this, keyValuePair.Key, keyValuePair.Value)
                    {
						BuyAction = this.BuyAction,
						RegisterAction = this.RegisterAction,
						DescriptionAction = this.DescriptionAction
                    }
                );
            }
            IsBusy = false;
            Container = container;
        }
        /// <summary>
        /// Opens the PDF viewer with the path a container resolved as its Directory.
        /// </summary>
        public async void ShowPdf(string directory)
        {
            await NavigationService.Navigate<WebPdfViewModel, WebPdfViewModel.InitParameter>(new WebPdfViewModel.InitParameter
            {
                FileName = directory
            });
        }
        /// <summary>
        /// Proceeds only when at least one of name, description or localized price is non-empty; a
        /// null product skips navigation. Every " (working-dog)" is removed from the name, e.g.
        /// "Agility (working-dog)" becomes "Agility", and line breaks are removed from the
        /// description. The container is stored under "in-app-billing" before navigating, because
        /// DescriptionViewModel.Prepare reads it from there.
        /// </summary>
        public async void ShowDescription(PdfContainer container, InAppBillingProduct description, string descriptionImageUrl)
        {
            if (!string.IsNullOrEmpty(description?.Name) || !string.IsNullOrEmpty(description?.Description) || !string.IsNullOrEmpty(description?.LocalizedPrice))
            {
                var tmpName = description.Name.Contains(" (working-dog)") ? description.Name.Replace(" (working-dog)", "") : description.Name;
                var tmpDescription = description.Description.Contains("\n") ? description.Description.Replace("\n", "") : description.Description;

                Mvx.IoCProvider.Resolve<IGlobalWorkflowService>().PutItem<PdfContainer>("in-app-billing", new WorkflowItem<PdfContainer>("container", container));

                await NavigationService.Navigate<DescriptionViewModel, DescriptionViewModel.InitParameter>
                (
                    new DescriptionViewModel.InitParameter
                    {
                        Name = tmpName,
                        Description = tmpDescription,
                        Price = description.LocalizedPrice,
                        DescriptionImageUrl = descriptionImageUrl
                    });
            }
        }

        public void Download(PdfContainer item)
        {
            item.DownloadFile();
        }
        /// <summary>
        /// Counts a rule as bought only when both its revision and its purchase token are stored,
        /// whereas PdfContainer accepts either one. If any of the four qualifies, the list is
        /// shown; otherwise the intro is.
        /// </summary>
        private void BoughtRuleExist()
        {
            bool boughtRuleExist = false;
            if (!string.IsNullOrEmpty(Settings.ipoRev) && !string.IsNullOrEmpty(Settings.ipoPurchaseToken))
            {
                boughtRuleExist = true;
            }
            if (!string.IsNullOrEmpty(Settings.agilityRev) && !string.IsNullOrEmpty(Settings.agilityPurchaseToken))
            {
                boughtRuleExist = true;
            }
            if (!string.IsNullOrEmpty(Settings.mondioringRev) && !string.IsNullOrEmpty(Settings.mondioringPurchaseToken))
            {
                boughtRuleExist = true;
            }
            if (!string.IsNullOrEmpty(Settings.obedienceRev) && !string.IsNullOrEmpty(Settings.obediencePurchaseToken))
            {
                boughtRuleExist = true;
            }

            if (boughtRuleExist)
            {
                IntroVisibility = false;
                RulesListVisibility = true;
            }
            else
            {
                IntroVisibility = true;
                RulesListVisibility = false;
            }
        }
        /// <summary>
        /// Purchased and Restored store the token and revision; Canceled, Refunded and Failed clear
        /// them; Purchasing, Deferred and PaymentPending change nothing. Each listed state shows a
        /// toast with a shared title and a state-specific message; any other state does nothing.
        /// </summary>
        public void EvaluatePurchaseState(PdfContainer item, InAppBillingPurchase purchase)
        {
            switch (purchase.State)
            {
                case PurchaseState.Purchased:
                    SaveInSettings(item, purchase);
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_purchased", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                case PurchaseState.Canceled:
                    RemoveInSettings(item);
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_canceled", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                case PurchaseState.Refunded:
                    RemoveInSettings(item);
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_refunded", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                case PurchaseState.Purchasing:
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_purchasing", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                case PurchaseState.Failed:
                    RemoveInSettings(item);
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_failed", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                case PurchaseState.Restored:
                    SaveInSettings(item, purchase);
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_restored", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                case PurchaseState.Deferred:
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_external_action", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                case PurchaseState.PaymentPending:
                    ProcessPurchaseMessages(_langService.GetText("inf_purchase_title", typeof(PdfOverviewViewModel).Name, "Quatetro"), _langService.GetText("inf_purchase_pending", typeof(PdfOverviewViewModel).Name, "Quatetro"));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The toast is awaited inside async void, so callers do not wait for it.
        /// </summary>
        private async void ProcessPurchaseMessages(string title, string message)
        {
            await _toastNotif.Notify(new NotificationOptions()
            {
                Title = title,
                Description = message
            });
        }
        /// <summary>
        /// Writes the purchase token and the container's current Rev into the Settings entries for
        /// its key, then re-runs Init so the button reflects the stored entry, e.g. buy becomes
        /// download when no file is on disk. A key outside the four writes nothing but still
        /// refreshes the container.
        /// </summary>
        public void SaveInSettings(PdfContainer item, InAppBillingPurchase purchase)
        {
            if (item.Key == PdfContainer.RulesType.ipo.ToString())
            {
                Settings.ipoPurchaseToken = purchase.PurchaseToken;
                Settings.ipoRev = item.Rev;
            }
            if (item.Key == PdfContainer.RulesType.agility.ToString())
            {
                Settings.agilityPurchaseToken = purchase.PurchaseToken;
                Settings.agilityRev = item.Rev;
            }
            if (item.Key == PdfContainer.RulesType.mondioring.ToString())
            {
                Settings.mondioringPurchaseToken = purchase.PurchaseToken;
                Settings.mondioringRev = item.Rev;
            }
            if (item.Key == PdfContainer.RulesType.obedience.ToString())
            {
                Settings.obediencePurchaseToken = purchase.PurchaseToken;
                Settings.obedienceRev = item.Rev;
            }
            item.Init();
        }
        /// <summary>
        /// Empty strings count as absent in every IsNullOrEmpty check here and in PdfContainer, so
        /// after this the container's Init offers buy again.
        /// </summary>
        public void RemoveInSettings(PdfContainer item)
        {
            if (item.Key == PdfContainer.RulesType.ipo.ToString())
            {
                Settings.ipoPurchaseToken = "";
                Settings.ipoRev = "";
            }
            if (item.Key == PdfContainer.RulesType.agility.ToString())
            {
                Settings.agilityPurchaseToken = "";
                Settings.agilityRev = "";
            }
            if (item.Key == PdfContainer.RulesType.mondioring.ToString())
            {
                Settings.mondioringPurchaseToken = "";
                Settings.mondioringRev = "";
            }
            if (item.Key == PdfContainer.RulesType.obedience.ToString())
            {
                Settings.obediencePurchaseToken = "";
                Settings.obedienceRev = "";
            }
            item.Init();
        }
    }

    public class Verify : Plugin.InAppBilling.Abstractions.IInAppBillingVerifyPurchase
    {
        const string key1 = "XOR_key1";
        const string key2 = "XOR_key2";
        const string key3 = "XOR_key3";

        public Task<bool> VerifyPurchase(string signedData, string signature, string productId = null, string transactionId = null)
        {
            return Task.FromResult<bool>(true);
        }
    }
}
