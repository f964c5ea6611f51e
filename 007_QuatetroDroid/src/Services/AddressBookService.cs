/*
 * Reads the device's contact email addresses and phone numbers after making sure the read-contacts
 * permission is held, and asks for it when it is not. GetAddresses first awaits HasPermission. It
 * then queries the email content URI and then the phone content URI, each through a CursorLoader,
 * and keeps only the non-empty values of the first column. Phone numbers pass through
 * PhoneNumber.Format. A refusal, whether it comes from the permission check or as a Java
 * SecurityException during a query, becomes an InvalidOperationException. Other failures are
 * reported and leave that list as far as it got. Both lists come back in one tuple, emails first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Provider;
using Android.Support.V4.Content;
using Joker.Utils;
using Quatetro.Droid.Utils;
using Quatetro.Droid.Utils.Threading;
using Quatetro.Services;
using Quatetro.Utils;
using MvvmCross;

namespace Quatetro.Droid.Services
{
    public class AddressBookService : Java.Lang.Object, IAddressBookService
    {
        /// <summary>
        /// These lists are fields, not locals. Every call to GetAddresses replaces both with new
        /// lists, fills them and returns them, so earlier results are not carried over.
        /// </summary>
        private List<string> emails = new List<string>();
        private List<string> phones = new List<string>();

        /// <summary>
        /// Resolves to a tuple of (emails, phones); a refused permission throws before any query
        /// runs.
        /// </summary>
        public async Task<Tuple<List<string>, List<string>>> GetAddresses(CancellationToken ct)
        {
            emails = new List<string>();
            phones = new List<string>();
            // This may wait on the permission request that HasPermission dispatches.
            if (!await HasPermission())
            {
                throw new InvalidOperationException("permission to access contacts was denied by user");
            }

            ICursor emailCursor = null;
            try
            {
                // Only the Data1 column is projected, so column 0 of each row holds the address.
                // No selection or sort order is given, so every email row is read in the
                // provider's order.
                emailCursor = new CursorLoader(ActivityUtils.CurrentActivity, ContactsContract.CommonDataKinds.Email.ContentUri, new string[] { ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data1 }, null, null, null).LoadInBackground();
                // MoveToFirst returns false on an empty result, which leaves the email list empty.
                if (emailCursor.MoveToFirst())
                {
                    while (emailCursor.IsAfterLast == false)
                    {
                        string email = emailCursor.GetString(0);
                        if (!string.IsNullOrEmpty(email))
                        {
                            emails.Add(email);
                        }
                        emailCursor.MoveToNext();
                    }
                }
            }
            catch (Java.Lang.SecurityException)
            {
                // Maps to the same error as a refusal in HasPermission, and the finally block
                // still closes the cursor.
                throw new InvalidOperationException("permission to access contacts was denied by user");
            }
            catch (Exception e)
            {
                // Other failures are reported but not rethrown, so the phone query still runs and
                // the email list keeps the rows added before the failure.
                Mvx.Resolve<IErrorApplicationObject>().ReportException(e);
            }
            finally
            {
                emailCursor?.Close();
            }

            ICursor phoneCursor = null;
            try
            {
                phoneCursor = new CursorLoader(ActivityUtils.CurrentActivity, ContactsContract.CommonDataKinds.Phone.ContentUri, new string[] { ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data1 }, null, null, null).LoadInBackground();
                if (phoneCursor.MoveToFirst())
                {
                    while (phoneCursor.IsAfterLast == false)
                    {
                        string phone = phoneCursor.GetString(0);
                        if (!string.IsNullOrEmpty(phone))
                        {
                            // Phone numbers, unlike emails, are stored in the form that
                            // PhoneNumber.Format returns.
                            phones.Add(PhoneNumber.Format(phone));
                        }
                        phoneCursor.MoveToNext();
                    }
                }
            }
            catch (Java.Lang.SecurityException)
            {
                throw new InvalidOperationException("permission to access contacts was denied by user");
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IErrorApplicationObject>().ReportException(e);
            }
            finally
            {
                phoneCursor?.Close();
            }

            var result = new Tuple<List<string>, List<string>>(emails, phones);
            return result;
        }

        public async Task<bool> HasPermission()
        {
            // An existing grant returns true at once without making a request.
            if (ContextCompat.CheckSelfPermission(Application.Context, Android.Manifest.Permission.ReadContacts) == Android.Content.PM.Permission.Granted)
            { return true; }

            // Otherwise the bool from the request dispatched through the bridge decides, and false
            // makes GetAddresses throw.
            return await ContactPermissionBridge.Instance.DispatchRequest();
        }
    }
}
