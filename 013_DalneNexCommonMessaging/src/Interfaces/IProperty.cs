/*
 * One typed property value: a type Guid, a string value and a locale string.
 */
using System;

namespace DalneNex.Common.Messaging.Interfaces
{
    public interface IProperty
    {
        Guid PropertyType { get; set; }

        string Value { get; set; }

        string Locale { get; set; }
    }
}
