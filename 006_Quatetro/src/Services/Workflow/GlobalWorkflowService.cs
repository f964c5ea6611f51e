using System;
using System.Collections.Generic;

namespace Quatetro.Services.Workflow
{
    /// <summary>
    /// Global workflow service.
    /// </summary>
    public class GlobalWorkflowService : IGlobalWorkflowService
    {
        /// <summary>
        /// The storage.
        /// </summary>
        protected Dictionary<string, IWorkflowItem> Storage;

        /// <summary>Initializes a new instance of the GlobalWorkflowService class.</summary>
        public GlobalWorkflowService()
        {
            // One dictionary, keyed by sender key, holds at most one pending item per sender.
            Storage = new Dictionary<string, IWorkflowItem>();
        }

        /// <summary>Clear this object.</summary>
        public void Clear()
        {
            // A new dictionary is assigned rather than clearing the old one, so any reference to
            // the previous storage keeps its entries.
            Storage = new Dictionary<string, IWorkflowItem>();
        }

        /// <summary>Puts an item.</summary>
        /// <typeparam name="T">Generic type parameter.</typeparam>
        /// <param name="SenderKey">The sender key.</param>
        /// <param name="Data">The data.</param>
        public void PutItem<T>(string SenderKey, WorkflowItem<T> Data)
        {
            // Putting an item under an existing key replaces the earlier item without warning.
            Storage[SenderKey] = Data;
        }

        /// <summary>Reads an item.</summary>
        /// <typeparam name="T">Generic type parameter.</typeparam>
        /// <param name="SenderKey">The sender key.</param>
        /// <returns>The item.</returns>
        public WorkflowItem<T> ReadItem<T>(String SenderKey)
        {
            // This throws KeyNotFoundException for an unknown key, and returns null when the
            // stored item has a different type argument. The item stays stored.
            return Storage[SenderKey] as WorkflowItem<T>;
        }

        /// <summary>Query if 'SenderKey' has item from.</summary>
        /// <param name="SenderKey">The sender key.</param>
        /// <returns>True if item from, false if not.</returns>
        public bool HasItemFrom(string SenderKey)
        {
            return Storage.ContainsKey(SenderKey);
        }

        /// <summary>Query if 'SenderKeys' has item from.</summary>
        /// <param name="SenderKeys">A variable-length parameters list containing sender keys.</param>
        /// <returns>True if item from, false if not.</returns>
        public bool HasItemFrom(params string[] SenderKeys)
        {
            // The result is true if any key is present; an empty list gives false.
            var HasItem = false;

            foreach (var SenderKey in SenderKeys)
            {
                HasItem |= HasItemFrom(SenderKey);
            }

            return HasItem;
        }

        /// <summary>Gets an item.</summary>
        /// <typeparam name="T">Generic type parameter.</typeparam>
        /// <param name="SenderKey">The sender key.</param>
        /// <returns>The item.</returns>
        public WorkflowItem<T> GetItem<T>(string SenderKey)
        {
            // This consumes the item, so a second call with the same key throws. On a type
            // mismatch it returns null and still removes the entry.
            var Item = Storage[SenderKey] as WorkflowItem<T>;

            Storage.Remove(SenderKey);

            return Item;
        }

        /// <summary>Removes the item described by SenderKey.</summary>
        /// <param name="SenderKey">The sender key.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        public bool RemoveItem(string SenderKey)
        {
            return Storage.Remove(SenderKey);
        }

        /// <summary>Count this object.</summary>
        /// <returns>An int.</returns>
        public int Count()
        {
            return Storage.Count;
        }
    }
}
