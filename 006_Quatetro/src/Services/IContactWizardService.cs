using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Quatetro.Domains;

namespace Quatetro.Services
{
    /// <summary>
    /// Finds app members among the address book's emails and phone numbers, reporting progress
    /// and results by events.
    /// </summary>
    public interface IContactWizardService
    {
        event EventHandler OnCanceled;
        event ResultEventHandler<Member> OnFinished;
        event ProgressEventHandler OnProgress;

        /// <summary>
        /// Runs the search and returns the members found.
        /// </summary>
        Task<List<Member>> StartSearch();

        /// <summary>
        /// Stops a running search.
        /// </summary>
        void CancelSearch();
    }
}
