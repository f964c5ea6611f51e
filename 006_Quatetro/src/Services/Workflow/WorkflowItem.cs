namespace Quatetro.Services.Workflow
{
    /// <summary>
    /// Workflow item.
    /// </summary>
    public class WorkflowItem<T> : IWorkflowItem
    {
        /// <summary>
        /// Every item starts in WorkflowState.Default; nothing in this class changes the state
        /// afterwards.
        /// </summary>
        public WorkflowState State { get; set; }

        public string Name { get; set; }

        public T Data { get; set; }

        /// <summary>Initializes a new instance of the WorkflowItem class.</summary>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        public WorkflowItem(string name, T data)
        {
            State = WorkflowState.Default;

            Name = name;
            Data = data;
        }
    }
}
