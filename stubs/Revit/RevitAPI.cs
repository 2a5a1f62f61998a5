// Stand-in for Revit's add-in API (Revit cannot be had): attributes, exceptions, results, the element set and the
// external application/command contracts, as far as the project's plug-ins call them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption { Manual }

    public enum TransactionMode { Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException(string message) : base(message) { }
    }

    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The elements a command hands back to Revit to highlight when it fails.
    /// </summary>
    public class ElementSet : IEnumerable
    {
        private readonly List<object> elements = new List<object>();
        public int Size => elements.Count;
        public bool IsEmpty => elements.Count == 0;
        public void Insert(object element) => elements.Add(element);
        public IEnumerator GetEnumerator() => elements.GetEnumerator();
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The Revit session as an add-in sees it.
    /// </summary>
    public class Application
    {
    }
}
