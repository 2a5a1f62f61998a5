/*
 * Integer codes 0 to 3 for update relations; default(UpdateRelations) is UPGRADE, not NONE.
 */
namespace LicenseCheckUtils
{
    public enum UpdateRelations : int
    {
        UPGRADE = 0,
        UPLIFT = 1,
        RENEWAL = 2,
        NONE = 3
    }
}
