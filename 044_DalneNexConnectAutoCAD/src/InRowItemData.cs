using System;
using Autodesk.Windows;

namespace DalneNex.Connect.AutoCAD
{
    /// <summary>
    /// A ribbon item that goes into a row stack, seen through the members the stacks need. Two of these are equal when
    /// they wrap the same item.
    /// </summary>
    public class InRowItemData
    {
        public InRowItemData(RibbonItem item)
        {
            ExistingItem = item ?? throw new ArgumentNullException(nameof(item));
        }

        public RibbonItem ExistingItem { get; }
        public Type ExistingItemType => ExistingItem.GetType();
        public string Name => ExistingItem.Name;
        public string ItemText => ExistingItem.Text;
        public bool IsVisible { get => ExistingItem.IsVisible; set => ExistingItem.IsVisible = value; }
        public bool IsEnabled { get => ExistingItem.IsEnabled; set => ExistingItem.IsEnabled = value; }

        public static implicit operator InRowItemData(RibbonItem item) => item == null ? null : new InRowItemData(item);
        public static implicit operator RibbonItem(InRowItemData data) => data?.ExistingItem;

        public override bool Equals(object obj) => obj is InRowItemData other && ReferenceEquals(other.ExistingItem, ExistingItem);
        public override int GetHashCode() => ExistingItem.GetHashCode();
    }
}
