using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Interfaces.Services.Cryptography;
using BelviLix.AutoDesign.Common.Utils;
using System;

namespace BelviLix.AutoDesign.Common.Services
{
    public class MADEqualityComparer : IMADEqualityComparer
    {
        public MADEqualityComparer(IHashCalculationService hashing)
        {
            Hashing = hashing;
        }

        private IHashCalculationService Hashing { get; }


        /// <summary>
        /// Equality means equal JSON hashes, not reference or member equality. Two objects with the
        /// same serialized form compare equal whatever their types.
        /// </summary>
        public bool Equals(object? x, object? y)
        {
            // Optimization
            if (x == y) return true;
            if (x == null || y == null) return false;

            return GetHashCode(x) == GetHashCode(y);
        }

        public bool Equals<T>(object? x, object? y)
        {
            // Optimization
            if (x == y) return true;
            // Both values must be typeof(T) or assignable to it, and both are serialized as T, so
            // members outside T are ignored.
            if (x == null || y == null) return false;

            // First check if both objects are same type or
            // if neither object is a subclass of the other.
            // The only way to fail the first if clause,
            // but have equal objects is that they are in different inheritance tree.
            // Since we woudln't want to compare apples to oranges,
            // we should always check that both parameter arguments
            // are same or that they are subtypes of the given type.

            Type type = typeof(T);
            Type xType = x.GetType();
            Type yType = y.GetType();

            // Are uncomparable by types
            if ((type != xType && !xType.IsSubclassOf(type) && !type.IsAssignableFrom(xType)) ||
                (type != yType && !yType.IsSubclassOf(type) && !type.IsAssignableFrom(yType)))
            {
                return false;
            }

            return GetHashCode(x, type) == GetHashCode(y, type);
        }

        public int GetHashCode(object obj)
        {
            string jsonRepresentation = SerializationUtils.SerializeToJSON(obj);
            // Folds the hash result to an int through its own GetHashCode. Equal JSON therefore
            // gives equal ints, but different JSON can collide.
            return Hashing.CalculateSHA256Hash(jsonRepresentation).GetHashCode();
        }
        public int GetHashCode(object obj, Type? type)
        {
            string jsonRepresentation = SerializationUtils.SerializeToJSON(obj, type);
            return Hashing.CalculateSHA256Hash(jsonRepresentation).GetHashCode();
        }

    }
}
