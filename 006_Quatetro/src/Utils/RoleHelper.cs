using Quatetro.Domains;

namespace Quatetro.Utils
{
    /// <summary>
    /// Compares account roles by their Member.AccountTypes numbers (Classic 200, Premium 300, the
    /// moderator, admin and paytool roles above). Without a member, the signed-in user's role is
    /// compared; 0 when nobody is signed in, so lower than every role.
    /// </summary>
    public static class RoleHelper
    {
        public enum Comparison
        {
            Lower,
            Equal,
            HigherOrEqual
        }

        /// <summary>
        /// True when the signed-in user has at least the given role. premiumText marks checks
        /// after which the caller shows the premium hint; it does not change the answer.
        /// </summary>
        public static bool CheckRole(Member.AccountTypes role, bool premiumText = false)
        {
            return CheckRole(role, Comparison.HigherOrEqual);
        }

        /// <summary>
        /// Compares the signed-in user's role with the given one. Example: a Classic user against
        /// Premium with Lower gives true.
        /// </summary>
        public static bool CheckRole(Member.AccountTypes role, Comparison comparison)
        {
            return Compare(Enigma.Helpers.Settings.UserRole, role, comparison);
        }

        /// <summary>
        /// Compares the member's own role with the given one.
        /// </summary>
        public static bool CheckRole(Member member, Member.AccountTypes role, Comparison comparison)
        {
            return Compare(member.AccountType_Value, role, comparison);
        }

        static bool Compare(int actualRole, Member.AccountTypes role, Comparison comparison)
        {
            switch (comparison)
            {
                case Comparison.Lower:
                    return actualRole < (int)role;
                case Comparison.Equal:
                    return actualRole == (int)role;
                default:
                    return actualRole >= (int)role;
            }
        }
    }
}
