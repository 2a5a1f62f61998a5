/*
 * Abstract base for tree nodes that hold a display name, a tooltip, an enabled flag and a child
 * list, all as plain settable properties.
 */
using System.Collections.Generic;

namespace RenriRix.ViewModels
{
    public abstract class TreeNodeViewModelBase
    {
        #region Constructors

        public TreeNodeViewModelBase() { }

        /// <summary>
        /// Assigns all three values as given, so a null name replaces the Unknown default, and
        /// Children stays null unless a list is passed.
        /// </summary>
        public TreeNodeViewModelBase(string name, string tooltip = null, List<TreeNodeViewModelBase> children = null)
        {
            Name = name;
            Tooltip = tooltip;
            Children = children;
        }
        #endregion Constructors

        #region TreeNodeProperties

        public virtual string Name
        {
            get;
            set;
        } = "Unknown";

        public bool Enabled
        {
            get;
            set;
        } = true;

        public virtual string Tooltip
        {
            get;
            set;
        }

        public virtual List<TreeNodeViewModelBase> Children
        {
            get;
            set;
        }

        #endregion TreeNodeProperties
    }
}
