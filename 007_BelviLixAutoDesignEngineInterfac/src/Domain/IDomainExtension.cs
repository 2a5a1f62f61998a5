using BelviLix.AutoDesign.Engine.Interfaces.Domain.Enums;

namespace BelviLix.AutoDesign.Engine.Interfaces.Domain
{
    /// <summary>
    /// A domain plug-in the engine drives: it takes the routing parameter and names its search method.
    /// </summary>
    public interface IDomainExtension
    {
        SearchMethod SearchMethod { get; }
        void InitializeParameter(object parameter);
        object GetActiveParameter();
    }
}
