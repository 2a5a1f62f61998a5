/*
 * Declares an attached bool property IsMaximized, defaulting to false, with extension methods to
 * set and read it on any UIElement.
 */
using System.Windows;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the UIElement class.
    /// </summary>
    public static class UIElementExtensions
    {
        /// <summary>
        /// The registered name comes from stripping "Property" from the field name, giving
        /// "IsMaximized", which matches the Get/Set accessor names below.
        /// </summary>
        public static readonly DependencyProperty IsMaximizedProperty =
            DependencyProperty.RegisterAttached(
                nameof(IsMaximizedProperty).Replace("Property", string.Empty), // "IsMaximized", 
                typeof(bool),
                typeof(UIElementExtensions),
                new PropertyMetadata(false));

        public static void SetIsMaximized(this UIElement element, bool value)
        {
            element.SetValue(IsMaximizedProperty, value);
        }

        public static bool GetIsMaximized(this UIElement element)
        {
            return (bool)element.GetValue(IsMaximizedProperty);
        }
    }
}
