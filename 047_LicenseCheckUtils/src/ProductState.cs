/*
 * Fixed integer codes 0 to 7 for product states; with no Description attributes, EnumExtensions
 * returns the bare member names.
 */
namespace LicenseCheckUtils
{
    public enum ProductState : int
    {
        TEST = 0,
        DRAFT = 1,
        DEPLOYED = 2,
        INACTIVE = 3,
        ON_HOLD = 4,
        OBSOLETE = 5,
        ACTIVE = 6,
        UNDEFINED = 7
    }
}
