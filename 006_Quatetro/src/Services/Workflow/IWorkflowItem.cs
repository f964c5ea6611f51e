namespace Quatetro.Services.Workflow
{
    /// <summary>
    /// Marks an item handed between screens by the workflow service, whatever its data type.
    /// </summary>
    public interface IWorkflowItem
    {
    }
}
