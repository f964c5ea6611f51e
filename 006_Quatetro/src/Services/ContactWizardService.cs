/*
 * Matches the device address book against server members and reports progress, completion,
 * cancellation and errors through events. StartSearch creates a cancellation source and awaits
 * ImportContacts. ImportContacts reads emails and phone numbers, splits each into packets of up to
 * packetSize entries, sends one search per packet, and merges the returned members into
 * m_ImportedContacts without repeating an ID. Per-packet failures are collected and thrown
 * together at the end; StartSearch then still publishes any partial results before rethrowing.
 * CancelSearch stops the work between packets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Quatetro.Domains;
using Quatetro.Services.Network.Contact;
using Quatetro.Services.Workflow;
using Quatetro.Utils.Exceptions;
using MvvmCross;

namespace Quatetro.Services
{
    public class ContactWizardService : IContactWizardService
    {
        public event EventHandler OnCanceled;
        public event ResultEventHandler<Member> OnFinished;
        public event ErrorEventHandler OnErrorOccurred;
        public event ProgressEventHandler OnProgress;

        /// <summary>
        /// Replaced on every StartSearch and null before the first one, so CancelSearch before any
        /// search does nothing.
        /// </summary>
        protected CancellationTokenSource cts;

        protected bool m_ProgressMode;
        protected int m_Progress;
        protected readonly IAddressBookService m_AddressBook;
        protected readonly IContactSearchDataService m_DataService;
        protected readonly IGlobalWorkflowService m_WorkflowService;
        protected readonly ILangService m_LangService;

        /// <summary>
        /// ImportContacts replaces it with a new list at its start; the same list object is then
        /// stored in the workflow item and passed to OnFinished and the caller.
        /// </summary>
        protected List<Member> m_ImportedContacts = new List<Member>();

        public ContactWizardService(IAddressBookService AddressBook, IContactSearchDataService DataService, IGlobalWorkflowService WorkflowService, ILangService LangService)
        {
            m_AddressBook = AddressBook;
            m_DataService = DataService;
            m_WorkflowService = WorkflowService;
            m_LangService = LangService;
        }

        public async Task<List<Member>> StartSearch()
        {
            // Set before any work, so it stays true even when the search fails or is cancelled.
            Utils.Settings.HasSynchronizedContacts = true;
            cts = new CancellationTokenSource();

            // A total of 0 signals that work has started before the packet count is known.
            OnProgress?.Invoke(this, new ProgressEventArgs(true, 0, 0));
            try
            {
                await ImportContacts(cts.Token);
            }
            catch(Exception e)
            {
                // Partial results are still stored and announced through OnFinished and a final
                // progress event, then the exception is rethrown so the caller also sees the
                // failure. Only this path removes the old workflow item before putting the new
                // one.
                OnErrorOccurred?.Invoke(this, new Joker.Utils.ExceptionEventArgs(e));
                if(m_ImportedContacts?.Any() == true)
                {
                    m_WorkflowService.RemoveItem("ContactWizardSearchViewModel");
                    WorkflowItem<List<Member>> workflow_contacts_item = new WorkflowItem<List<Member>>(
                        "m_ImportedContacts",
                        m_ImportedContacts);

                    m_WorkflowService.PutItem("ContactWizardSearchViewModel", workflow_contacts_item);
                    OnFinished?.Invoke(this, new ResultEventArgs<Member>(m_ImportedContacts));
                    OnProgress?.Invoke(this, new ProgressEventArgs(false, 0, 0));
                }

                throw e;
            }

            // Cancellation throws nothing: the loops just break. This check raises OnCanceled
            // instead of OnFinished, sends no final progress event, and still returns what was
            // imported so far.
            if(cts.IsCancellationRequested)
            {
                OnCanceled?.Invoke(this, new EventArgs());
            }
            else
            {
                WorkflowItem<List<Member>> workflow_contacts_item = new WorkflowItem<List<Member>>("m_ImportedContacts", m_ImportedContacts);
                m_WorkflowService.PutItem("ContactWizardSearchViewModel", workflow_contacts_item);
                OnFinished?.Invoke(this, new ResultEventArgs<Member>(m_ImportedContacts));
                OnProgress?.Invoke(this, new ProgressEventArgs(false, 0, 0));
            }

            // Guards the return value so the caller never gets null.
            return m_ImportedContacts ?? new List<Member>();
        }

        public void CancelSearch()
        {
            if(cts != null)
            {
                cts.Cancel();
            }
        }

        /// <summary>
        /// Largest number of addresses sent in one search request. For example, 650 valid emails
        /// become packets of 300, 300 and 50, which means three requests.
        /// </summary>
        private int packetSize = 300;

        private async Task ImportContacts(CancellationToken ct)
        {
            OnProgress?.Invoke(this, new ProgressEventArgs(true, 0, 0));
            m_ImportedContacts = new List<Member>();

            List<List<string>> emailPackets = new List<List<string>>();
            List<List<string>> phonePackets = new List<List<string>>();
            List<ContactSearchDataService.ContactSearchQuery> failedQueries = new List<ContactSearchDataService.ContactSearchQuery>();

            // If the search is already cancelled, both packet lists stay empty and only a 0 of 0
            // progress event follows.
            if(!ct.IsCancellationRequested)
            {
                (List<string> emails, List<string> numbers) = await m_AddressBook.GetAddresses(ct);
                // With no addresses at all, progress jumps to 1 of 1 and StartSearch finishes with
                // an empty list.
                if(emails.Count == 0 && numbers.Count == 0)
                {
                    OnProgress?.Invoke(this, new ProgressEventArgs(true, 1, 1));
                    return;
                }

                // Only emails longer than 5 characters are kept. Indexes are numbered after
                // filtering, so index / packetSize groups consecutive entries: with 300, index 299
                // falls in packet 0 and index 300 in packet 1.
                emailPackets = emails
                    .Where(e => !String.IsNullOrEmpty(e) && e.Length > 5)
                    .Select((p, index) => new { p, index })
                    .GroupBy(a => a.index / packetSize)
                    .Select(grp => grp.Select(g => g.p).ToList()).ToList();

                // Phone numbers need more than 3 characters and are packed the same way as emails.
                phonePackets = numbers
                    .Where(e => !String.IsNullOrEmpty(e) && e.Length > 3)
                    .Select((p, index) => new { p, index })
                    .GroupBy(a => a.index / packetSize)
                    .Select(grp => grp.Select(g => g.p).ToList()).ToList();
            }

            // The total is the number of email packets plus phone packets; progress advances once
            // per packet, whether its request succeeded or failed.
            int progress = 0;
            OnProgress?.Invoke(this, new ProgressEventArgs(true, progress, emailPackets.Count + phonePackets.Count));

            // Collects failures so that one failing packet does not stop the remaining packets.
            List<Exception> exceptions = new List<Exception>();
            foreach (List<string> packet in emailPackets)
            {
                // The token is not passed to Search, so cancellation only takes effect between
                // packets.
                if(ct.IsCancellationRequested)
                {
                    break;
                }

                ContactSearchDataService.ContactSearchQuery query = new ContactSearchDataService.ContactSearchQuery
                {
                    Query = new ContactSearchDataService.ContactSearchData
                    {
                        Email = packet,
                        Phone = new List<string>()
                    }
                };

                List<Member> result = new List<Member>();
                try
                {
                    // If Search throws, result stays the empty list created above, and the error
                    // and its query are recorded.
                    result = await m_DataService.Search(query);
                }
                catch (Exception e)
                {
                    exceptions.Add(new ContactWizardException(m_LangService.GetText("exception_contact_wizard_query", "global", "Quatetro"), e));
                    failedQueries.Add(query);
                }

                try
                {
                    if(result != null)
                    {
                        foreach(Member item in result)
                        {
                            // A member found in several packets, or by both email and phone, is
                            // kept once, keyed by ID.
                            if(!m_ImportedContacts.Any(x => x.ID == item.ID))
                            {
                                m_ImportedContacts.Add(item);
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    exceptions.Add(new ContactWizardException(m_LangService.GetText("exception_contact_wizard_query", "global", "Quatetro"), e));
                }

                OnProgress?.Invoke(this, new ProgressEventArgs(true, ++progress, emailPackets.Count + phonePackets.Count));
            }

            // Runs after every email packet and mirrors that loop, with Email left empty and Phone
            // set to the packet.
            foreach (List<string> packet in phonePackets)
            {
                if(ct.IsCancellationRequested)
                {
                    break;
                }

                ContactSearchDataService.ContactSearchQuery query = new ContactSearchDataService.ContactSearchQuery
                {
                    Query = new ContactSearchDataService.ContactSearchData
                    {
                        Email = new List<string>(),
                        Phone = packet
                    }
                };

                List<Member> result = new List<Member>();
                try
                {
                    result = await m_DataService.Search(query);
                }
                catch(Exception e)
                {
                    exceptions.Add(new ContactWizardException(m_LangService.GetText("exception_contact_wizard_query", "global", "Quatetro"), e));
                    failedQueries.Add(query);
                }

                try
                {
                    if(result != null)
                    {
                        foreach(Member item in result)
                        {
                            if(!m_ImportedContacts.Any(x => x.ID == item.ID))
                            {
                                m_ImportedContacts.Add(item);
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    exceptions.Add(new ContactWizardException(m_LangService.GetText("exception_contact_wizard_query", "global", "Quatetro"), e));
                }

                OnProgress?.Invoke(this, new ProgressEventArgs(true, ++progress, emailPackets.Count + phonePackets.Count));
            }

            // All collected errors become one ContactWizardException wrapping an
            // AggregateException. Members imported so far stay in m_ImportedContacts for
            // StartSearch's catch block.
            if(exceptions.Any())
            {
                throw new ContactWizardException(Mvx.IoCProvider.Resolve<ILangService>().GetText("error_sending_data", "ContactWizardSearchViewModel", "Quatetro"), new AggregateException(exceptions));
            }

            // Reached only when no packet failed; it adds half a second before StartSearch
            // continues.
            await Task.Delay(500);
        }
    }
}
