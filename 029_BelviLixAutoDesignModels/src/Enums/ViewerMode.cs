/*
 * Viewer mode carried in IOptions; None is its only member.
 */
namespace BelviLix.AutoDesign.Models.Enums
{
    public enum ViewerMode
    {
        None
    }
}
