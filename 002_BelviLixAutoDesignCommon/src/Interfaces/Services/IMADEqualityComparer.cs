using System;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Common.Interfaces.Services
{
    /// <summary>
    /// Compares objects by their serialized form.
    /// </summary>
    public interface IMADEqualityComparer : IEqualityComparer<object>
    {
        bool Equals<T>(object x, object y);
        int GetHashCode(object obj, Type type);
    }
}
