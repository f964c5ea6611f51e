/*
 * Represents a mailbox message read from JSON. The message type, mailbox and both parties' roles
 * arrive as ints behind enum properties, and sender and receiver details are flat fields.
 * RecipientIDs lists the recipients, while the matching Member objects are JsonIgnore and filled
 * by code. The date strings resolve ILangService from the MvvmCross container on every read, so
 * that service must be registered before these properties are accessed.
 */
using Echo.Entities;
using Quatetro.Services;
using Quatetro.Utils;
using MvvmCross;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace Quatetro.Domains
{
    [DebuggerDisplay("{ID}: {Subject}")]
    public class Message : EntityFragmentable
    {
        public enum Message_Type
        {
            Normal = 0,
            ContactRequest = 1,
            EventCenterRequest = 2,
            ReadOnly = 3
        }

        public enum Mailbox_Type
        {
            /// <summary>
            /// Inbox starts at 1, so a missing mailbox_type reads as 0, which names no mailbox.
            /// </summary>
            Inbox = 1,
            Outbox = 2
        }

        [JsonProperty("created_at")]
        public long CreatedAt { get; set; }

        [JsonIgnore]
        public string CreatedAt_Formatted
        {
            get
            {
                // Formats CreatedAt after FromUnixTimeToLocal using a pattern fetched by GetText
                // under the key MailDateFormat, and the short variant uses MailDateShortFormat.
                // Changing that text resource changes the shown date without touching this code.
                ILangService langSvc = Mvx.IoCProvider.Resolve<ILangService>();

                return DateTimeExtensionMethods.FromUnixTimeToLocal(CreatedAt).ToString(langSvc.GetText("MailDateFormat", "MessageReadViewModel", "Quatetro"));
            }
        }

        [JsonIgnore]
        public string CreatedAt_ShortFormatted
        {
            get
            {
                ILangService langSvc = Mvx.IoCProvider.Resolve<ILangService>();

                return DateTimeExtensionMethods.FromUnixTimeToLocal(CreatedAt).ToString(langSvc.GetText("MailDateShortFormat", "MessageReadViewModel", "Quatetro"));
            }
        }

        [JsonProperty("subject")]
        public string Subject { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        [JsonProperty("is_read")]
        public bool IsRead { get; set; }

        [JsonIgnore]
        public Message_Type MessageType
        {
            get { return (Message_Type)MessageType_Value; }
            set { this.MessageType_Value = (int)value; }
        }

        [JsonProperty("message_type")]
        public int MessageType_Value { get; set; }

        [JsonProperty("message_ref_id")]
        public int MessageRefId { get; set; }

        [JsonIgnore]
        public Mailbox_Type MailboxType
        {
            get { return (Mailbox_Type)MailboxType_Value; }
            set { this.MailboxType_Value = (int)value; }
        }

        [JsonProperty("mailbox_type")]
        public int MailboxType_Value { get; set; }

        //
        // Sender
        //

        [JsonProperty("sender_id")]
        public int SenderID { get; set; }

        [JsonProperty("sender_name")]
        public string SenderName { get; set; }

        [JsonProperty("sender_thumbnail")]
        public string SenderThumbnail { get; set; }

        [JsonIgnore]
        public Member.AccountTypes SenderAccountType
        {
            // Sender and receiver roles are cast to Member.AccountTypes in the same way as a
            // member's own role, so a missing role reads as an unnamed 0.
            get { return (Member.AccountTypes)SenderAccountType_Value; }
            set { this.SenderAccountType_Value = (int)value; }
        }

        [JsonProperty("sender_role")]
        public int SenderAccountType_Value { get; set; }

        //
        // Recipient
        //

        [JsonProperty("receiver_id")]
        public int ReceiverID { get; set; }

        [JsonProperty("receiver_name")]
        public string ReceiverName { get; set; }

        [JsonProperty("receiver_thumbnail")]
        public string ReceiverThumbnail { get; set; }

        [JsonIgnore]
        public Member.AccountTypes ReceiverAccountType
        {
            get { return (Member.AccountTypes)ReceiverAccountType_Value; }
            set { this.ReceiverAccountType_Value = (int)value; }
        }

        [JsonProperty("receiver_role")]
        public int ReceiverAccountType_Value { get; set; }

        // List of Recipients of this email
        [JsonProperty("recipient_ids")]
        public List<int> RecipientIDs { get; set; }

        /// <summary>
        /// Only RecipientIDs is read from JSON. This list stays null until code sets it, and
        /// Recipients_Formatted returns an empty string until then.
        /// </summary>
        [JsonIgnore]
        public List<Member> Recipients { get; set; }

        [JsonIgnore]
        public string Recipients_Formatted
        {
            get
            {
                // A null list returns an empty string, and an empty list also ends with nothing
                // appended.
                if (Recipients == null)
                {
                    return string.Empty;
                }

                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < Recipients.Count; i++)
                {
                    // Every name except the last gets a trailing comma with no space. Names A, B,
                    // C become "A,B,C", and a single name has no comma.
                    if (i == Recipients.Count - 1)
                    {
                        sb.Append(Recipients[i].Name);
                    }
                    else
                    {
                        sb.AppendFormat("{0},", Recipients[i].Name);
                    }
                }

                return sb.ToString();
            }
        }
    }
}
