/*
 * Messenger payload that carries its sender and a list of badge counts to MvvmCross subscribers.
 */
using MvvmCross.Plugin.Messenger;
using System.Collections.Generic;

namespace Quatetro.Services
{
    public class BadgeMessage : MvxMessage
    {
        public List<int> BadgeValues { get; private set; }

        public BadgeMessage(object sender, List<int> values)
            : base(sender)
        {
            this.BadgeValues = values;
        }
    }
}
