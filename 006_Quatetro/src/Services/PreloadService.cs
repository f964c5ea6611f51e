/*
 * Warms local data after login or startup. The member profile is loaded first; news, messages,
 * birthdays and contact requests follow one after another, each awaited before the next starts.
 * ClearDatabase wipes the local database and the stored filters on a background task.
 */
using System;
using System.Threading.Tasks;
using Echo;
using static Quatetro.Domains.Message;
using Quatetro.Services.Network.Member;
using Quatetro.Services.Network.Message;
using Quatetro.Services.Network.News;
using Quatetro.Services.Network.Contact;
using Quatetro.Utils;
using Quatetro.ViewModels;
using Quatetro.ViewModels.News;
using MvvmCross;

namespace Quatetro.Services
{
    public class PreloadService : IPreloadService
    {
        readonly IMemberDataService m_MemberDataService;
        readonly IMessageDataService m_MessageDataService;
        readonly IBirthdayDataService m_BirthdayService;
        readonly IContactRequestDataService m_ContactService;

        public PreloadService(IMemberDataService MemberService,
                              IMessageDataService MessageService,
                              IBirthdayDataService BirthdayService,
                              IContactRequestDataService ContactService)
        {
            m_MemberDataService = MemberService;
            m_MessageDataService = MessageService;
            m_BirthdayService = BirthdayService;
            m_ContactService = ContactService;
        }

        public async Task DoStartPreload()
        {
            // The profile is awaited before any other preload starts.
            await m_MemberDataService.GetUserProfile(true);

            await PreloadNews();
            await PreloadMessages();
            await PreloadBirthdays();
            await PreloadContactRequests();
        }

        public async Task ClearDatabase()
        {
            // Both steps run together on a task started by Task.Factory.StartNew, and the method
            // completes once both have finished.
            await Task.Factory.StartNew(() => {
                DBHelper.ClearDatabase();
                Quatetro.Utils.Settings.ClearFilters();
            });
        }

        /// <summary>
        /// A NewsViewModel is constructed through the container just to call its loading method.
        /// </summary>
        private async Task PreloadNews() => await Mvx.IoCProvider.IoCConstruct<NewsViewModel>().LoadNewsItems(true, false, false, false);

        private async Task PreloadMessages()
        {
            // Inbox and outbox are fetched with the same arguments, inbox first.
            await m_MessageDataService.GetCollection(Quatetro.Domains.Message.Mailbox_Type.Inbox, 10, 0, true);
            await m_MessageDataService.GetCollection(Quatetro.Domains.Message.Mailbox_Type.Outbox, 10, 0, true);
        }

        private async Task PreloadBirthdays() => await m_BirthdayService.GetCollection(true);

        private async Task PreloadContactRequests() => await m_ContactService.GetCollection(true);
    }
}
