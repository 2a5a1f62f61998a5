/*
 * Names the settings of the complete-split-lines action, from line point to connection point.
 */
namespace BelviLix.AutoDesign.Domain.UFH.Enums
{
    public enum ActionSettingCompleteSplitLines
    {
        LinePointX,
        LinePointY,
        LineRotation,
        SelectedSpace,
        PatternDirection,
        FillSpacing,
        ConnectionPointX,
        ConnectionPointY
    }
}
