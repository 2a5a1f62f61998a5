/*
 * Sets an attribute from text using the type the attribute already has. It throws
 * NotImplementedException when the entry lacks that attribute, since no type can be inferred.
 */
using RenriRix.Utils.QPD.Data;
using System;
using System.Collections.Generic;

namespace RenriRix.Utils.QPD.Extensions
{
    public static class EntryExtensions
    {
        public static void SetAttributeAccordingToType(this Entry entry, short attId, string value)
        {
            var productAttribute = entry.GetAttribute(attId);
            if (productAttribute == null)
            {
                throw new NotImplementedException("The attribute type needs to be determined from DDQ or hard coded in a Dictionary in eaid.");
            }

            productAttribute.SetValueAccordingToType(value);
        }
    }
}
