using BelviLix.AutoDesign.Common.Enums;

namespace BelviLix.AutoDesign.Common.Interfaces.Factories
{
    /// <summary>
    /// Builds the error code strings written to logs and results.
    /// </summary>
    public interface IMADErrorCodeFactory
    {
        string Create(ErrorLevel level, string moduleAbbreviation, string code);
    }
}
