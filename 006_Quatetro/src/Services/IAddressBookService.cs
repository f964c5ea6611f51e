using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Quatetro.Services
{
    /// <summary>
    /// Reads the device's address book.
    /// </summary>
    public interface IAddressBookService
    {
        /// <summary>
        /// Returns every email address (Item1) and phone number (Item2) of the address book.
        /// </summary>
        Task<Tuple<List<string>, List<string>>> GetAddresses(CancellationToken ct);

        /// <summary>
        /// Whether the app may read the address book; asks the user when needed.
        /// </summary>
        Task<bool> HasPermission();
    }
}
