/*
 * Properties-operation result holding only a settable Success flag, created through a
 * parameterless constructor.
 */
using RenriRix.Interfaces;
using System;
using System.Runtime.Serialization.Json;

namespace RenriRix.Results
{
    public class PropertiesResult : IPropertiesResult
    {
        public Boolean Success { get; set; }

        public PropertiesResult()
        {
        }
    }
}
