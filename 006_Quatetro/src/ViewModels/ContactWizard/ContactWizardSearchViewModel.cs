/*
 * Runs the contact wizard search through IContactWizardService and reports its progress.
 * StartSearch subscribes to the service's canceled, finished and progress events only while it
 * awaits the search, and unsubscribes in finally, so events raised after that reach nothing here.
 * A finished search navigates to ContactWizardListViewModel and a canceled one to the contacts
 * page, and each then leaves progress mode. An InvalidOperationException from the search shows the
 * permission dialog instead of the usual error handling.
 */
using Quatetro.Domains;
using Quatetro.Services;
using Quatetro.Utils;
using Quatetro.ViewModels.Common;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Joker.Job;

namespace Quatetro.ViewModels.ContactWizard
{
    public class ContactWizardSearchViewModel : BaseJobViewModel
    {
        private List<Member> m_ImportedContacts = new List<Member>();
        private bool m_ProgressMode = false;
        private float m_Progress = 0f;
        private bool m_ShowPermissionDialog = false;

        protected readonly IContactWizardService m_WizardService;

        public ICommand StartSearchCommand
        {
            get
            {
                return new MvxCommand( StartSearch );
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new MvxCommand( Cancel );
            }
        }

        public bool ProgressMode
        {
            get
            {
                return m_ProgressMode;
            }
            set
            {
                // Leaving progress mode first resets Progress to 0, which also brings back the
                // preparing text.
                if( value == false ) Progress = 0f;
                m_ProgressMode = value;
                RaisePropertyChanged( () => ProgressMode );
            }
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

        public float Progress
        {
            get { return m_Progress; }
            set
            {
                m_Progress = value;
                RaisePropertyChanged( () => Progress );
                RaisePropertyChanged( () => ProgressText );
            }
        }

        public string ProgressText
        {
            get
            {
                // The preparing label shows only until the first progress value above zero
                // arrives.
                return m_Progress > 0 ? "" : TextSource.GetText( "indicator_contact_wizard_prepare" );
            }
        }

        public bool ShowPermissionDialog
        {
            get { return m_ShowPermissionDialog; }
            set
            {
                m_ShowPermissionDialog = value;
                RaisePropertyChanged( () => ShowPermissionDialog );
            }
        }

        public ContactWizardSearchViewModel( IContactWizardService WizardService )
        {
            m_WizardService = WizardService;
        }

        public void Cancel()
        {
            m_WizardService.CancelSearch();
        }

        public async void StartSearch()
        {
            ProgressMode = true;
            // Clears the existing list in place instead of replacing it, so no ImportedContacts
            // notice is raised.
            ImportedContacts.Clear();
            try
            {
                // Subscribing before the await means progress reported during the search reaches
                // this view model.
                m_WizardService.OnCanceled += CancelledCallback;
                m_WizardService.OnFinished += FinishedCallback;
                m_WizardService.OnProgress += ProgressCallback;

                await m_WizardService.StartSearch();
            }
            catch( Exception ex )
            {
                // Only the failure path leaves progress mode here. On success the finished or
                // canceled callback does it after navigating.
                ProgressMode = false;
                OnError( ex );
            }
            finally
            {
                m_WizardService.OnCanceled -= CancelledCallback;
                m_WizardService.OnFinished -= FinishedCallback;
                m_WizardService.OnProgress -= ProgressCallback;
            }
        }

        public async void CancelledCallback( object sender, System.EventArgs args )
        {
            await NavigationService.Navigate<Quatetro.ViewModels.Contacts.ContactViewModel>();
            ProgressMode = false;
        }

        public async void FinishedCallback( object sender, ResultEventArgs<Member> args )
        {
            await NavigationService.Navigate<ContactWizardListViewModel>();
            ProgressMode = false;
        }

        public void ProgressCallback( object sender, ProgressEventArgs args )
        {
            // Moved onto the main thread because setting Progress raises notices for bound
            // properties.
            InvokeOnMainThread( () =>
            {
                // An event with a zero maximum is dropped rather than divided by. For example, 3
                // of 12 gives a Progress of 0.25.
                if( args.MaxProgress == 0 ) return;
                Progress = ( float )args.CurrentProgress / ( float )args.MaxProgress;
            } );
        }

        public override void OnError( Exception exception )
        {
            // An InvalidOperationException is treated as the permission case: it raises the
            // permission dialog and skips the base handler.
            if( exception is System.InvalidOperationException )
            {
                ShowPermissionDialog = true;
                return;
            }
            base.OnError( exception );
        }
    }
}
