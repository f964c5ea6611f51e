/*
 * Keeps a list of badge counts in the global workflow service under the key
 * nameof(BadgeNotificationService) and broadcasts changes to it. Notify builds the values, stores
 * them, then publishes a BadgeMessage through the MvvmCross messenger. UpdateBadges and
 * ResetBadges only store their values and publish nothing. CurrentBadges reads back whatever was
 * last stored.
 */
using Quatetro.Services.Workflow;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatetro.Services
{
    public class BadgeNotificationService : IBadgeNotificationService
    {
        public List<int> CurrentBadges
        {
            get
            {
                IGlobalWorkflowService service = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();

                if(!service.HasItemFrom(nameof(BadgeNotificationService)))
                {
                    // Before any save, readers get five zero counts.
                    return new List<int>{ 0, 0, 0, 0, 0 };
                }

                WorkflowItem<List<int>> badges_item = service.ReadItem<List<int>>(nameof(BadgeNotificationService));
                return badges_item.Data;
            }
        }


        public async Task Notify()
        {
            List<int> values = await GetBadgeValues();
            SaveBadgeValues(values);
            BadgeMessage message = new BadgeMessage(this, values);
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(message);
        }

        private async Task<List<int>> GetBadgeValues()
        {
            int walks_fallback = 0;
            int radar_invites_fallback = 0;
            int messages_fallback = 0;

            // Index 1 holds radar invites plus walks and index 3 holds messages; the other slots
            // are 0.
            return new List<int>() { 0, (radar_invites_fallback + walks_fallback), 0, messages_fallback, 0 };
        }

        public void UpdateBadges(List<int> values)
        {
            SaveBadgeValues(values);
        }

        public void ResetBadges()
        {
            SaveBadgeValues(new List<int> { 0, 0, 0, 0 });
        }

        private void SaveBadgeValues(List<int> values)
        {
            IGlobalWorkflowService service = Mvx.IoCProvider.Resolve<IGlobalWorkflowService>();
            // CurrentBadges reads the same key, so the getter returns items saved here.
            service.PutItem<List<int>>(nameof(BadgeNotificationService), new WorkflowItem<List<int>>("BadgeList", values));
        }
    }
}
