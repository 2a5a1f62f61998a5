using System.Collections.Generic;

namespace BelviLix.Plugins.CAD.Utils
{
    /// <summary>
    /// Handles of drawing objects (hexadecimal strings).
    /// </summary>
    public class AcadHandlesList : List<string>
    {
        public AcadHandlesList()
        {
        }

        public AcadHandlesList(IEnumerable<string> handles)
            : base(handles)
        {
        }

        public AcadHandlesList(string handle)
        {
            Add(handle);
        }
    }

    /// <summary>
    /// Outcome of an object selection.
    /// </summary>
    public enum SelectObjectsRetVal
    {
        OK,
        Cancel,
        NoEntries
    }
}
