/*
 * Concrete property item mirroring the members of IProperty without implementing that interface.
 */
using System;

namespace DalneNex.Common.Messaging.ProductUpdate
{
    public class Property
    {
        public Guid PropertyType { get; set; }

        public string Value { get; set; }

        public string Locale { get; set; }
    }
}
