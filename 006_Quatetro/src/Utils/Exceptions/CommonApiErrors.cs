/*
 * Maps API error codes to named members; each EnumMember value is the decimal string of the
 * member's own number, so the serialized string and the numeric value carry the same code.
 */
using System.Runtime.Serialization;

namespace Quatetro.Utils.Exceptions
{
    public enum CommonApiErrors
    {
        /// <summary>
        /// For example, AnimalNotFound serializes as "10404" and casts to the integer 10404.
        /// </summary>
        [EnumMember(Value="10404")]
        AnimalNotFound = 10404,

        [EnumMember(Value="13001")]
        SubscriptionFailed = 13001,

        [EnumMember(Value="20001")]
        ContactAcceptFailed = 20001,

        [EnumMember(Value="20002")]
        ContactDeclineFailed = 20002,

        [EnumMember(Value="20003")]
        ContactAddFailed = 20003,

        [EnumMember(Value="20004")]
        ContactDeleteFailed = 20004,

        [EnumMember(Value="20404")]
        UserNotFound = 20404,

        [EnumMember(Value="31002")]
        NoFilesInUploadRequest = 31002,

        /// <summary>
        /// The only three-digit code; every other member has five digits.
        /// </summary>
        [EnumMember(Value="101")]
        PremiumAccountRequired = 101,

        [EnumMember(Value="30003")]
        InsufficientRightsToModifyAlbum = 30003,

        [EnumMember(Value="43002")]
        NoVisibleBreed = 43002
    }
}
