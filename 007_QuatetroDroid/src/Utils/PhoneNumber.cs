using System.Linq;

namespace Quatetro.Droid.Utils
{
    public static class PhoneNumber
    {
        /// <summary>
        /// Keeps the digits and a leading '+', so "+49 (40) 555-1001" becomes "+49405551001" and the
        /// same number matches however the address book wrote it.
        /// </summary>
        public static string Format(string number)
        {
            if (string.IsNullOrEmpty(number))
                return string.Empty;

            var digits = new string(number.Where(char.IsDigit).ToArray());
            return number.TrimStart().StartsWith("+") ? "+" + digits : digits;
        }
    }
}
