/*
 * Tests an int against an inclusive range, so 5.IsBetween(1, 5) is true.
 */
namespace DalneNex.Connect.AutoCAD.Brinebex
{
    public static class IntExtensions
    {
        public static bool IsBetween(this int value, int min, int max)
        {
            return value >= min && value <= max;
        }
    }
}
