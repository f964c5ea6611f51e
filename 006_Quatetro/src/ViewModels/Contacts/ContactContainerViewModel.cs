/*
 * Abstract base for view models that list contacts. Subclasses supply selecting, deleting, adding
 * and messaging a Contact, on top of the refreshable job base and IOnErrorHandler.
 */
using Quatetro.ViewModels.Common;
using Quatetro.Domains;
using System.Linq.Expressions;
using Quatetro.Utils;
using Quatetro.ViewModels.Dialog;
using Joker.Job;

namespace Quatetro.ViewModels.Contacts
{
    public abstract class ContactContainerViewModel : BaseJobRefreshViewModel, IOnErrorHandler
    {
        internal abstract void SelectContact( Contact contact );
        internal abstract void DeleteContact( Contact contact );
        internal abstract void AddContact( Contact contact );
        internal abstract void SendMessage( Contact contact );
    }
}
