namespace Echo.Entities
{
    /// <summary>
    /// Remote entity which may only be partially loaded.
    /// </summary>
    public class EntityFragmentable : EntityRemote
    {
        /// <summary>
        /// Set when only part of the entity's fields has been loaded.
        /// </summary>
        public bool IsIncomplete { get; set; }
    }
}
