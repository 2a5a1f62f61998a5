using System.Collections.Generic;

namespace RenroTo.Utils
{
    /// <summary>
    /// A dictionary that can be written by XmlSerializer (as a list of key/value items).
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary() { }

        public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary) { }
    }
}
