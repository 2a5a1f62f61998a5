using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenroTo.Models
{
    /// <summary>
    /// Extended class of cid.
    /// </summary>
    public class ecid : OverridedMagiQpd.cid
    {
        #region fields
        private static Dictionary<uint, string> cidNames;
        #endregion fields

        #region properties
        private static Dictionary<uint, string> CidNames
        {
            get
            {
                // Built lazily without a lock, and published only when filled, as the aid name map.
                if (cidNames == null)
                {
                    var names = new Dictionary<uint, string>();

                    FieldInfo[] f = null;
                    f = typeof(OverridedMagiQpd.cid).GetFields(BindingFlags.Public |
                                                               BindingFlags.Static |
                                                               BindingFlags.FlattenHierarchy);

                    // Only uint const fields of the base cid type are included.
                    foreach (var fi in f.Where(fi => fi.FieldType == typeof(uint) && fi.IsLiteral && !fi.IsInitOnly).ToArray())
                    {
                        // Throws if two class constants share a value.
                        names.Add((uint)fi.GetValue(null), fi.Name);
                    }
                    cidNames = names;
                }

                return cidNames;
            }
        }
        #endregion properties

        #region methods
        /// <summary>
        /// Returns Class Id for given class name.
        /// </summary>
        public static uint GetClassID(string className)
        {
            // An unknown name returns the default pair, so the result is 0. Callers cannot tell a
            // miss from an ID of 0.
            var search = CidNames.Where(kvp => kvp.Value == className);
            return search.FirstOrDefault().Key;
        }

        /// <summary>
        /// Returns all Class Ids.
        /// </summary>
        public static List<uint> GetClassIDs()
        {
            return CidNames.Keys.ToList();
        }

        /// <summary>
        /// Returns Class Name for given class Id.
        /// </summary>
        public static string GetClassName(uint classID)
        {
            try
            {
                // An unknown ID throws inside the try and the catch returns null.
                return CidNames[classID];
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
