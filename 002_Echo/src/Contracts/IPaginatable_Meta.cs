namespace Echo.Contracts
{
    /// <summary>
    /// A paginatable capability whose collections come with their paging information.
    /// </summary>
    public interface IPaginatable_Meta : IPaginatable
    {
    }
}
