/*
 * Value type of the route preferences; None is its only member.
 */
namespace BelviLix.AutoDesign.Models.Enums
{
    public enum PreferenceImpact
    {
        None
    }
}
