/*
 * Result object for custom operations, holding only a settable Success flag.
 */
using RenriRix.Interfaces;
using System;
using System.Runtime.Serialization.Json;

namespace RenriRix.Results
{
    public class CustomResult : ICustomResult
    {
        public Boolean Success { get; set; }

        public CustomResult() { }
    }
}
