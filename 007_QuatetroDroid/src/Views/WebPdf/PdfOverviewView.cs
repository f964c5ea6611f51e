using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using Quatetro.ViewModels.WebPdf;

namespace Quatetro.Droid.Views.WebPdf
{
    /// <summary>
    /// Rule books tab of the paw menu: an intro, then the list of rule books to buy, download,
    /// update or open. The store side (buy, restore, product description, the purchases of a
    /// rule book) goes through the billing plug-in; the product id of a rule book is its key.
    /// </summary>
    [Activity(NoHistory = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    internal class PdfOverviewView : PawMenuBaseView<PdfOverviewViewModel>
    {
        public PdfOverviewView() : base(Resource.Layout.pdf_overview_view)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Rule books loaded from now on get the actions from the view model; those already
            // loaded get them here.
            ViewModel.BuyAction = container => WithBilling(async billing =>
            {
                var purchase = await billing.PurchaseAsync(container.Key, ItemType.InAppPurchase, container.Key, new Verify());
                if (purchase != null)
                    container.PurchaseComplete(purchase);
            });
            ViewModel.RestoreAction = () => WithBilling(async billing =>
                ViewModel.ProcessRestoreCommand.Execute(await billing.GetPurchasesAsync(ItemType.InAppPurchase, new Verify())));
            ViewModel.DescriptionAction = container => WithBilling(async billing =>
                container.ShowDescription((await billing.GetProductInfoAsync(ItemType.InAppPurchase, container.Key)).FirstOrDefault()));
            ViewModel.RegisterAction = container => WithBilling(async billing =>
                container.Description = (await billing.GetPurchasesAsync(ItemType.InAppPurchase, new Verify())).Where(p => p.ProductId == container.Key).ToList());
            foreach (var container in ViewModel.Container)
            {
                container.BuyAction = ViewModel.BuyAction;
                container.RegisterAction = ViewModel.RegisterAction;
                container.DescriptionAction = ViewModel.DescriptionAction;
            }
        }

        /// <summary>
        /// As on the other paw menu tabs, no Up arrow is shown and the rule books tab is selected
        /// without navigating again.
        /// </summary>
        protected override void Init(Bundle savedInstanceState)
        {
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            SelectOwnTab();
        }

        protected override void OnResume()
        {
            base.OnResume();

            Init(null);
        }

        /// <summary>
        /// Connects to the store for one request; a failure is reported by the view model.
        /// </summary>
        private async void WithBilling(Func<IInAppBilling, Task> request)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                if (await billing.ConnectAsync())
                    await request(billing);
            }
            catch (Exception ex)
            {
                ViewModel.OnError(ex);
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }
    }
}
