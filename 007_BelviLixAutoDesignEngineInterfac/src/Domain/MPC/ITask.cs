namespace BelviLix.AutoDesign.Engine.Interfaces.Domain.MPC
{
    /// <summary>
    /// One optimisation task of a domain: its goal and how to search it.
    /// </summary>
    public interface ITask
    {
        bool RunIfLowConfidence { get; }
        int GoalGroupID { get; }
        string Goal { get; }
        string FeatureString { get; }
        ITaskOptions Options { get; }
        ISearchMethod SearchMethod { get; }
    }
}
