/*
 * Enum helpers: connection types reduce to Supply, Return or Undefined by their name's prefix,
 * obstacle types split into walls and obstacles, and result codes are tested for success.
 */
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Extensions.Enums
{
    /// <summary>
    /// Useful extensions for working with enumerations
    /// </summary>
    public static class EnumExtensions
    {
        public static bool IsSupply(this ConnectionType type)
        {
            return type.SimplifyReturnVsSupply() == ConnectionType.Supply;
        }
        public static bool IsReturn(this ConnectionType type)
        {
            return type.SimplifyReturnVsSupply() == ConnectionType.Return;
        }

        public static ConnectionType SimplifyReturnVsSupply(this ConnectionType type)
        {
            // Goes by the member name, so any type whose uppercased name starts with SUPPLY or
            // RETURN maps there; other names, including undefined numeric values printed as
            // digits, give Undefined.
            var testType = type.ToString().ToUpper();
            if (testType.StartsWith("SUPPLY"))
            {
                return ConnectionType.Supply;
            }
            else if (testType.StartsWith("RETURN"))
            {
                return ConnectionType.Return;
            }

            return ConnectionType.Undefined;
        }

        public static bool IsWall(this ObstacleType type)
        {
            // Case-sensitive name match, so any member containing Wall, such as Wall_R30, counts;
            // an undefined numeric value never does.
            return type.ToString("G").Contains("Wall");
        }

        public static bool IsObstacle(this ObstacleType type)
        {
            switch (type)
            {
                case ObstacleType.Undefined:
                case ObstacleType.Room:
                    return false;
            }
            // Undefined and Room are excluded first; every other non-wall type counts as an
            // obstacle.
            return !type.IsWall();
        }

        /// <summary>
        /// Check if result is considered a success (even if warnings are issued).
        /// </summary>
        /// <param name="result">Result code</param>
        /// <returns>True if result is a success</returns>
        public static bool IsSuccess(this ResultCode result)
        {
            return result == ResultCode.Success || result == ResultCode.SuccessWithWarn;
        }
    }
}
