/*
 * Turns an app URL into navigation. The URI host picks a route, and the id from TryGetId picks the
 * item to show. NavigateToRequestedUrl asks for a data refresh only when routing reports success.
 * Any host not in UnguardedTypes needs an authorized user; otherwise the login screen opens and
 * false is returned. The login route stores credentials from the query string, then starts
 * authentication followed by the preload screen.
 */
using System;
using Echo;
using Enigma.Services.Auth;
using Quatetro.Domains;
using static Quatetro.Domains.Message;
using Quatetro.Utils;
using Quatetro.ViewModels;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Contacts;
using Quatetro.ViewModels.Members;
using Quatetro.ViewModels.News;
using Quatetro.ViewModels.Messages;
using Quatetro.Services.Network;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Views;
using Plugin.Toasts;
using System.Linq;
using Joker.Utils;
using Quatetro.Services.Workflow;

namespace Quatetro.Services
{
	public class HandleUrlService : IHandleUrlService
	{
		#region Constructor

		public HandleUrlService(
			IMvxViewDispatcher ViewDispatcher,
			IAuthService AuthService,
			IMvxMessenger MessengerService,
			IErrorApplicationObject ErrorHandler)
		{
			m_ViewDispatcher = ViewDispatcher;
			m_AuthService = AuthService;
			m_MessengerService = MessengerService;
			m_ErrorHandler = ErrorHandler;
		}

		#endregion

		/// <summary>
		/// Returns true only when RouteRequest reports success, so RefreshDataForRoute runs only
		/// for routes that return the navigation result, and only after that navigation has
		/// finished.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> NavigateToRequestedUrl(Uri uri)
		{
			var success = await RouteRequest(uri);
			if (success) { RefreshDataForRoute(uri); return true; }
			return false;
		}

		/// <summary>
		/// These hosts are reachable without authorization. A new array is built on every read, and
		/// IsGuardedType compares exactly and case-sensitively, so "Login" is treated as guarded.
		/// </summary>
		public string[] UnguardedTypes => new string[] { "login", "imprint" };

		#region Protected

		/// <summary>
		/// Routs the request to a view in the main-view/or the active SideBarView.
		/// </summary>
		protected async System.Threading.Tasks.Task<bool> RouteRequest(Uri uri)
		{
			var nav = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

			// The host selects the route; for example, a host of "news" opens NewsDetailsViewModel
			// with the id from TryGetId.
			var type = uri.Host;
			var ref_id = uri.TryGetId();
			// Checked before the switch, so every guarded host, including unknown ones, sends an
			// unauthorized user to LoginViewModel.
			if (IsGuardedType(type) && !m_AuthService.IsAuthorized())
			{
				await nav.Navigate<LoginViewModel>();
				return false;
			}

			switch (type)
			{
				case "login":
					// Any exception thrown while reading the three query parameters or parsing
					// requester_id goes to the error handler. The route then ends at the final
					// return false.
					try
					{
						var paras = uri.GetQueryParameters();
						var key = paras["consumer_key"];
						var secret = paras["consumer_secret"];
						var req = int.Parse(paras["requester_id"]);
						LoginFromUrl(key, secret, req);
					}
					catch (Exception e)
					{
						m_ErrorHandler.ReportException(e);
					}
					break;

				// This case uses break rather than returning the navigation result, so it reaches
				// the final return false and no refresh follows.
				case "members":
					await nav.Navigate<MemberViewModel, MemberViewModel.InitParameter>(
						new MemberViewModel.InitParameter { Member_ID = ref_id });
					break;

				case "animals":
					// A ref_id of 0 means no animal is known. A toast is shown instead, with its
					// description text taken from the "PedigreeViewModel" language file.
					if (ref_id == 0)
					{
						var _lang = Mvx.IoCProvider.Resolve<ILangService>();
						await Mvx.IoCProvider.Resolve<IToastNotificator>().Notify(new NotificationOptions
						{
							Title = _lang.GetText("notification_info"),
							Description = _lang.GetText("inform_no_parent_known", "PedigreeViewModel")
						});
						return false;
					}
					return await nav.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(
						new AnimalViewModel.InitParameter { Animal_ID = ref_id });

				case "albums":
					return await nav.Navigate<AlbumViewModel, AlbumViewModel.InitParameter>(
						new AlbumViewModel.InitParameter { Album_ID = ref_id });

				case "news":
					return await nav.Navigate<NewsDetailsViewModel, NewsDetailsViewModel.InitParameter>(
						new NewsDetailsViewModel.InitParameter { News_ID = ref_id });

				case "breeds":
					return await nav.Navigate<BreedViewModel, BreedViewModel.InitParameter>(
						new BreedViewModel.InitParameter { Breed_ID = ref_id });

				// Opens the same view model as "breeds", with IsBreedPlanning set.
				case "breedplannings":
					return await nav.Navigate<BreedViewModel, BreedViewModel.InitParameter>(
						new BreedViewModel.InitParameter { Breed_ID = ref_id, IsBreedPlanning = true });

				case "imprint":
					return await nav.Navigate<ImprintViewModel>();

				case "contacts":
					return await nav.Navigate<ContactViewModel>();

				case "messages":
					{
                    // The messages tab is stored in the global workflow before navigating, whether
                    // or not an id is present.
                    Mvx.IoCProvider.Resolve<IGlobalWorkflowService>()
                        .PutItem("__currentTab", new WorkflowItem<Type>("Tab", typeof(MessageViewModel)));

                    // Without an id, the message list opens. An optional groupId query parameter
                    // first resets that push group.
                    if (ref_id == 0)
                    {
                        var paras = uri.GetQueryParameters();

                        if (paras.ContainsKey("groupId"))
                            await Mvx.IoCProvider.Resolve<IPushGroupResetService>()
                                .ResetGroupPush(Convert.ToInt32(paras["groupId"]));

                        return await nav.Navigate<MessageViewModel>();
                    }

                    // With an id, a single message opens, always read from the inbox.
                    return await nav.Navigate<MessageReadViewModel, MessageReadViewModel.InitParameter>(
                        new MessageReadViewModel.InitParameter
                        {
                            Message_ID = ref_id,
                            MailboxType = Quatetro.Domains.Message.Mailbox_Type.Inbox
                        });
                }

                // Resets the push group whose id is ref_id without navigating, so this route
                // returns false.
                case "groupReset":
                    await Mvx.IoCProvider.Resolve<IPushGroupResetService>()
                        .ResetGroupPush(ref_id);
                    break;

                case "breakingnews":
                    return await nav.Navigate<NewsViewModel>();

                case "radar":
                    return await nav.Navigate<ViewModels.Radar.RadarViewModel>();
            }
            // Hosts that match no case end here. Only authorized users reach this point for them.
            return false;
        }

        /// <summary>
        /// Checks whether the given route type requires an authorized user
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns>true if the type is not in the unguarded list</returns>
        protected bool IsGuardedType(string type)
            => !UnguardedTypes.Any(x => x == type);

        /// <summary>
        /// Requests a refresh of the view models affected by the route.
        /// </summary>
        protected void RefreshDataForRoute(Uri uri)
        {
            var type = uri.Host;
            var ref_id = uri.TryGetId();

            // Contacts refresh both the contact list and the message inbox.
            if (type == "contacts")
            {
                m_MessengerService.Publish(new RefreshRequest(this, typeof(ContactViewModel)));
                m_MessengerService.Publish(new RefreshRequest(this, typeof(MessageInboxViewModel)));
                return;
            }

            // Only a message opened by id triggers an inbox refresh. The message list route
            // publishes nothing.
            if (type == "messages" && ref_id != 0)
            {
                m_MessengerService.Publish(new RefreshRequest(this, typeof(MessageInboxViewModel)));
                return;
            }
        }

        /// <summary>
        /// Login via Url
        /// </summary>
        public void LoginFromUrl(string consumerKey, string consumerSecret, int userId)
        {
            // The credentials are written to settings. DoLoginTask is then started without being
            // awaited, so LoginFromUrl returns before authentication finishes.
            Enigma.Helpers.Settings.ConsumerKey = consumerKey;
            Enigma.Helpers.Settings.ConsumerSecret = consumerSecret;
            Enigma.Helpers.Settings.UserId = userId;

            DoLoginTask();
        }
        protected async System.Threading.Tasks.Task DoLoginTask()
        {
            // Authentication is awaited before the preload screen opens with the Login reason.
            await m_AuthService.TryAuth();
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<PreloadViewModel, PreloadViewModel.InitParameter>(
                new PreloadViewModel.InitParameter { InvokeReason = PreloadViewModel.InvokeReason.Login });
        }

        #endregion

        #region Fields

        IMvxViewDispatcher m_ViewDispatcher;
        IAuthService m_AuthService;
        IMvxMessenger m_MessengerService;
        IErrorApplicationObject m_ErrorHandler;

        #endregion
    }
}
