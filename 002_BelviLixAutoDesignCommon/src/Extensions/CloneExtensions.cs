using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace BelviLix.AutoDesign.Common.Extensions
{
    /// <summary>
    /// Deep copies of data contract models.
    /// </summary>
    public static class CloneExtensions
    {
        /// <summary>
        /// Deep copy of the source as a T, made by a data contract round trip; the map gives the
        /// concrete type of each interface type (its values are the known types of the copy). A null
        /// source gives null.
        /// </summary>
        public static T Clone<TI, T>(this TI source, Dictionary<Type, Type> typeMap) where T : class, TI
        {
            if (source == null)
                return null;

            var knownTypes = typeMap?.Values.Distinct() ?? Enumerable.Empty<Type>();
            var serializer = new DataContractSerializer(typeof(T), knownTypes);
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
