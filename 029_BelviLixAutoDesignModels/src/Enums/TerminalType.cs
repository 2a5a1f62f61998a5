/*
 * Kind of a terminal, read from ITerminal.Type; Undefined is the zero default.
 */
namespace BelviLix.AutoDesign.Models.Enums
{
    public enum TerminalType
    {
        Undefined,
        Unknown,
        Radiator
    }
}
