/*
 * Copies fifteen identity, text, image, layout and tooltip properties from one ribbon button onto
 * another, changing the target in place rather than replacing the object.
 */
using Autodesk.Windows;

namespace DalneNex.Connect.AutoCAD.Extensions
{
    public static class RibbonButtonExtensions
    {
        /// <summary>
        /// Update button data with the given data
        /// </summary>
        /// <param name="button">button to be updated</param>
        /// <param name="data">new data</param>
        public static void UpdateButtonData(this RibbonButton button, RibbonButton data)
        {
            // Only the properties assigned below change; any other property keeps the target's old
            // value, and reference values such as images and the tooltip end up shared with the
            // source.
            button.Id = data.Id;
            button.Name = data.Name;
            button.CommandParameter = data.CommandParameter;
            button.Text = data.Text;
            button.Description = data.Description;
            button.ShowText = data.ShowText;
            button.ShowImage = data.ShowImage;
            button.LargeImage = data.LargeImage;
            button.Image = data.Image;
            button.KeyTip = data.KeyTip;
            button.Size = data.Size;
            button.Orientation = data.Orientation;
            button.HelpSource = data.HelpSource;
            button.ToolTip = data.ToolTip;
            button.IsToolTipEnabled = data.IsToolTipEnabled;
        }
    }
}
