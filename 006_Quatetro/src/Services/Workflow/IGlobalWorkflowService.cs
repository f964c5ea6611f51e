/*
 * Declares a store of generic workflow items keyed by sender, and the WorkflowState values, each
 * serialized under a name matching its member.
 */
using System.Runtime.Serialization;

namespace Quatetro.Services.Workflow
{
    public interface IGlobalWorkflowService
    {
        void Clear();
        WorkflowItem<T> GetItem<T>(string SenderKey);
        bool HasItemFrom(string SenderKey);
        /// <summary>
        /// Params overload that accepts several sender keys at once.
        /// </summary>
        bool HasItemFrom(params string[] SenderKeys);
        void PutItem<T>(string SenderKey, WorkflowItem<T> Data);
        WorkflowItem<T> ReadItem<T>(string SenderKey);
        bool RemoveItem(string SenderKey);
        int Count();
    }

    /// <summary>
    /// Numbered 0 to 4, so Default, being 0, is the enum's default value.
    /// </summary>
    public enum WorkflowState
    {
        [EnumMember(Value = "Default")]
        Default = 0,

        [EnumMember(Value = "Received")]
        Received = 1,

        [EnumMember(Value = "Reviewed")]
        Reviewed = 2,

        [EnumMember(Value = "Sent")]
        Sent = 3,

        [EnumMember(Value = "Invalid")]
        Invalid = 4
    }
}
