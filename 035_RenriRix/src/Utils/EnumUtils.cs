using System;
using RenriRix.Enums;

namespace RenriRix.Utils
{
    public static class EnumUtils
    {
        /// <summary> The function the page called by name (case does not matter); Unknown for any other name. </summary>
        public static FunctionCall TryGetFunction(string functionName) =>
            !string.IsNullOrWhiteSpace(functionName) && Enum.TryParse(functionName.Trim(), true, out FunctionCall function) && Enum.IsDefined(function)
                ? function
                : FunctionCall.Unknown;
    }
}
