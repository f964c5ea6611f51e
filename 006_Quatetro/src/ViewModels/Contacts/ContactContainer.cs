using System.Windows.Input;
using Echo.Entities;
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Utils;
using MvvmCross;
using MvvmCross.Commands;

namespace Quatetro.ViewModels.Contacts {

    public class ContactContainer : BaseContainer<ContactContainerViewModel, Contact> {

        #region Properties
        public Contact.ContactTypes ContactType {
            get { return BaseEntity.ContactType; }
        }

        /// <summary>
        /// Buttons depend on contact type: requests can be deleted or accepted, suggestions only
        /// added, and birthdays only messaged.
        /// </summary>
        public bool DeleteButtonVisible => BaseEntity.ContactType == Contact.ContactTypes.ContactRequest;
        public bool AddContactButtonVisible => (BaseEntity.ContactType == Contact.ContactTypes.ContactRequest) || (BaseEntity.ContactType == Contact.ContactTypes.ContactSuggestion);
        public bool SendMessageButtonVisible => BaseEntity.ContactType == Contact.ContactTypes.Birthday;
        public bool IsSectionHeader { get; set; }
        public string SectionTitle { get; set; }

        #region ProcessingJob
        public ProcessingJob ProcessJob_DeleteContact {get; set; }
        public ProcessingJob ProcessJob_AddContact { get; set; }
        #endregion
        #endregion

        #region Constructor
        public ContactContainer (ContactContainerViewModel Parent_ViewModel, Contact Base_Contact) : base(Parent_ViewModel, Base_Contact) {

            // Each container gets its own delete and add jobs, both attached to the parent view
            // model.
            ProcessJob_DeleteContact = new ProcessingJob(Parent_ViewModel);
            ProcessJob_AddContact = new ProcessingJob(Parent_ViewModel);
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every read of a command property builds a new command. Each command forwards the wrapped
        /// entity to the parent and does nothing when there is no parent.
        /// </summary>
        public ICommand SelectContactCommand => new MvxCommand(() => {
            ParentViewModel?.SelectContact(BaseEntity);
        });

        public ICommand DeleteContactCommand => new MvxCommand(() => {
            ParentViewModel?.DeleteContact(BaseEntity);
        });

        public ICommand AddContactCommand => new MvxCommand(() => {
            ParentViewModel?.AddContact(BaseEntity);
        });

        public ICommand SendMessageCommand => new MvxCommand(() => {
            ParentViewModel?.SendMessage(BaseEntity);
        });
        #endregion

        #region Functions
        public void SetSectionHeader(string title) {
            SectionTitle = title;
            // A null or empty title clears the header flag. Both properties are auto-properties,
            // so the change is raised by hand.
            IsSectionHeader = !string.IsNullOrEmpty(title);
            RaisePropertyChanged(() => SectionTitle);
            RaisePropertyChanged(() => IsSectionHeader);
        }
        #endregion
    }
}
