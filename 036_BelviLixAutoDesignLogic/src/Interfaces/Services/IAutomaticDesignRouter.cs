/*
 * Declares four routing entry points, synchronous or task-based, each taking either a JSON
 * parameter string or a typed IMADParameter.
 */
using System.Threading.Tasks;
using BelviLix.AutoDesign.Models.Interfaces;

namespace BelviLix.AutoDesign.Logic.Interfaces.Services
{
    public interface IAutomaticDesignRouter
    {
        string RunRoutingSerialized(string parameterJson);

        Task<string> RunRoutingSerializedAsync(string parameterJson);

        IMADResult RunRouting(IMADParameter parameter);

        Task<IMADResult> RunRoutingAsync(IMADParameter parameter);
    }
}
