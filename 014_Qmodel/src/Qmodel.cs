/*
 * Declares integer-backed enumerations that classify solid types and profile shapes and name the
 * bits of solid build options.
 */
namespace Qmodel {
    public enum solidTypeId : int {
        solidUnknown  = 0,
        solidExtrusion = 1,
        solidBlend = 2,
        solidRevolve = 3,
        solidSweep = 4,
    }
    public enum profileTypeId : int {
        prCurve = 0,
        prCircle = 1,
        prPolygon = 2,
        prRectangle = 3,
    }
    /// <summary>
    /// Each member is a distinct power of two, so several options can be combined with bitwise OR
    /// into one int.
    /// </summary>
    public enum solidBuildFlags : int {
        bfPurgeUnreferencedVariables = 0x1,
        bfDropAllCatUserItems = 0x2,
        bfDropAllNotExistingItems = 0x4,
        bfBuildVariableEquations = 0x8,
        bfBuildSubModels = 0x10,
        bfLODDetailMode = 0x20,
        bfPurgeUnreferencedInstanceParameters = 0x40,
    }
}
