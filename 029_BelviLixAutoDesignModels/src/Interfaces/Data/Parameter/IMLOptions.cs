/*
 * Machine-learning switch and a free metadata object that callers can replace.
 */
namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface IMLOptions
    {
        bool MLEnabled { get; }

        object MLMeta { get; set; }
    }
}
