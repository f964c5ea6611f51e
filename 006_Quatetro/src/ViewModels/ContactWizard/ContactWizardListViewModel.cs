/*
 * Shows the members found by the contact wizard search as a list of containers, and lets the user
 * send contact requests to one or all of them, or skip the step. LoadData pulls the member list
 * that the workflow service holds under the search view model's name and wraps each member in a
 * ContactWizardContainer. Each container sends its commands back to this view model, which sends
 * the request, removes the entry from the list, or opens the member page. InviteAll and Skip
 * finish with NavigateBack.
 */
using Quatetro.Domains;
using Quatetro.Services.Network.Contact;
using Quatetro.Services.Workflow;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Members;
using MvvmCross;
using MvvmCross.Commands;
using Echo.Services.Network.ChangeData;
using Plugin.Toasts;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Joker.Job;

namespace Quatetro.ViewModels.ContactWizard
{
    public class ContactWizardListViewModel : BaseJobPaginatedViewModel
    {
        protected readonly IGlobalWorkflowService m_WorkflowService;
        protected readonly INormalContactDataService m_ContactDataService;
        private List<Member> m_ImportedContacts;
        private List<ContactWizardContainer> m_ContactContainers;

        /// <summary>
        /// A new MvxCommand is built on each read, and the same is true of SkipCommand.
        /// </summary>
        public ICommand InviteAllCommand
        {
            get
            {
                return new MvxCommand( InviteAll );
            }
        }

        public ICommand SkipCommand
        {
            get
            {
                return new MvxCommand( Skip );
            }
        }

        /// <summary>
        /// Held only while DeleteContact swaps in the filtered list, so two removals can't both
        /// filter the same old list and lose each other's result.
        /// </summary>
        private object m_ContactLists_Lock = new object();

        public ContactWizardListViewModel( IGlobalWorkflowService WorkflowService, INormalContactDataService ContactDataService )
        {
            m_WorkflowService = WorkflowService;
            m_ContactDataService = ContactDataService;
        }

        public override void LoadData( bool IgnoreCache )
        {
            // With no item from the search step there is nothing to show, and the current lists
            // stay as they were.
            if( !m_WorkflowService.HasItemFrom( nameof( ContactWizardSearchViewModel ) ) )
                return;
            var item = m_WorkflowService.ReadItem<List<Member>>( nameof( ContactWizardSearchViewModel ) );
            ImportedContacts = item.Data;
            // Assigning through the setter raises change notices for the list and for the hit
            // count text.
            ContactContainers = ( from c in ImportedContacts
                                  select new ContactWizardContainer( this, c ) ).ToList();
        }

        public List<Member> ImportedContacts
        {
            get { return m_ImportedContacts; }
            set
            {
                m_ImportedContacts = value;
                RaisePropertyChanged( () => ImportedContacts );
            }
        }

        public string ItemsCountAsString
        {
            get
            {
                // lbl_hits is used as a format string, with the container count as its argument.
                return string.Format( TextSource.GetText( "lbl_hits" ), ContactContainers.Count );
            }

        }
        public List<ContactWizardContainer> ContactContainers
        {
            get { return m_ContactContainers; }
            set
            {
                m_ContactContainers = value;
                RaisePropertyChanged( () => ItemsCountAsString );
                RaisePropertyChanged( () => ContactContainers );
            }
        }

        /// <summary>
        /// Returns whether the request counts as sent. A server error yields false and queues a
        /// refresh; an exception also yields false.
        /// </summary>
        internal async Task<bool> AddContact( Member contact )
        {
            try
            {
                ChangeResult result = null;
                result = await m_ContactDataService.SendContactRequest( contact.ID );
                if( result.IsError )
                {
                    string message = $"{TextSource.GetText( "Server_Error_AddContact" )} ({result.ErrorNumber} - {result.ErrorMessage})";
                    // Invoke error handling
                    HandleError( message );
                    // If an error occured, we have to refresh the member list
                    RefreshData_Queued();
                }
                return !result.IsError;
            }
            catch( System.Exception ex )
            {
                // Exceptions go to OnError, not HandleError, so unlike a server error they queue
                // no refresh.
                OnError( ex );
                return false;
            }
        }

        internal void DeleteContact( Member contact )
        {
            lock( m_ContactLists_Lock )
            {
                // A filtered copy replaces the list instead of removing in place, and the setter
                // raises the count and list notices.
                ContactContainers = CreateNewListAndRemoveContact( ContactContainers, contact );
            }
            RaisePropertyChanged( () => ContactContainers );
        }

        internal async void ShowContact( Member contact )
        {
            var param = new MemberViewModel.InitParameter() { Member_ID = contact.ID };
            // The member's ID is the only value passed to MemberViewModel.
            await NavigationService.Navigate<MemberViewModel, MemberViewModel.InitParameter>( param );
        }

        private List<ContactWizardContainer> CreateNewListAndRemoveContact( List<ContactWizardContainer> CurrentList, Member ContactToRemove )
        {
            List<ContactWizardContainer> removableList = new List<ContactWizardContainer>( CurrentList );
            // Walking backwards stops RemoveAt from shifting entries that are not yet checked.
            // Every entry with a matching ID is removed, so IDs 5, 7, 5 with 5 removed leave just
            // 7.
            for( int i = removableList.Count - 1; i >= 0; i-- )
                if( removableList[i].BaseEntity.ID == ContactToRemove.ID )
                    removableList.RemoveAt( i );
            return removableList;
        }

        public async void InviteAll()
        {
            // With nothing to invite, the screen closes without a toast.
            if( ContactContainers == null || ContactContainers.Count == 0 )
            {
                NavigateBack();
                return;
            }
            IEnumerable<ContactWizardContainer> container_list;
            // The query is lazy, so the loop reads each container's Added flag as it reaches that
            // container.
            container_list = from c in ContactContainers
                             where c.Added == false
                             select c;
            // Each AddContact hands its request to the container's job and returns without
            // waiting. The toast and NavigateBack below therefore run before the server answers.
            foreach( ContactWizardContainer container in container_list )
                container.AddContact();
            await RaisePropertyChanged( () => ContactContainers );
            await Mvx.IoCProvider.Resolve<IToastNotificator>().Notify( new Plugin.Toasts.NotificationOptions()
            {
                Title = GlobalTextSource.GetText( "all_contacts_added_title" ),
                Description = GlobalTextSource.GetText( "all_contacts_added_message" )
            } );
            NavigateBack();
        }

        public void Skip()
        {
            NavigateBack();
        }

        /// <summary>
        /// Wraps one imported member for the list. It has its own ProcessingJob, created with the
        /// parent view model, and its commands reach the parent through ParentViewModel.
        /// </summary>
        public class ContactWizardContainer : BaseContainer<ContactWizardListViewModel, Member>
        {
            private ICommand m_ShowContactCommand;

            public bool Added { get; internal set; }

            public ContactWizardContainer( ContactWizardListViewModel vm, Member entity ) : base( vm, entity )
            {
                ProcessJob_AddContact = new ProcessingJob( vm );
            }

            public ProcessingJob ProcessJob_AddContact { get; set; }

            public ICommand DeleteContactCommand
            {
                get
                {
                    return new MvxCommand( DeleteContact );
                }
            }

            public ICommand AddContactCommand
            {
                get
                {
                    return new MvxCommand( AddContact );
                }
            }

            public ICommand ShowContactCommand
            {
                get
                {
                    // Built once and reused, unlike the delete and add commands, which are rebuilt
                    // on each read.
                    m_ShowContactCommand = m_ShowContactCommand ?? new MvxCommand( ShowContact );
                    return m_ShowContactCommand;
                }
            }

            internal void DeleteContact()
            {
                ParentViewModel?.DeleteContact( BaseEntity );
            }

            internal void AddContact()
            {
                ProcessJob_AddContact.InvokeLoadingBlock( Joker.Job.ProcessingJob.LoadingType.DEFAULT, async () =>
                {
                    if( ParentViewModel == null ) return;
                    // When the block runs, Added takes the parent's result, so a failed request
                    // sets it back to false.
                    Added = await ParentViewModel.AddContact( BaseEntity );
                } );
                // Set right after the block is handed to the job, so the row shows as added and
                // InviteAll skips it.
                Added = true;
                RaisePropertyChanged( () => Added );
            }

            internal void ShowContact()
            {
                ParentViewModel?.ShowContact( BaseEntity );
            }
        }
    }
}
