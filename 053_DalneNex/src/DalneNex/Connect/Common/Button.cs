/*
 * Holds the settable data of one ribbon button: its feature keys, texts, images, flags and help.
 * Only the connection info cannot be set; each button creates its own when it is constructed.
 */
using System.Drawing;
using RenriRix.Data;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// A ribbon button of a module: its feature, texts, images, help and the connection info it browses with.
    /// </summary>
    public class Button
    {
        public string FeatureKey { get; set; }
        public string FeatureGroupKey { get; set; }
        public string FeatureStackKey { get; set; }
        public string ButtonName { get; set; }
        public string ButtonText { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public string ClassName { get; set; }
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public Image ToolTipImage { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public bool UseBelviLixDialogs { get; set; }
        public bool HasPlainEndpoint { get; set; }
        public ButtonHelp Help { get; set; }

        /// <summary>
        /// Created once per button and never replaced. ConnInfo returns this instance unless a
        /// subclass overrides it.
        /// </summary>
        private readonly DalneNexConnectionInfo connInfo = new DalneNexConnectionInfo();

        public virtual DalneNexConnectionInfo ConnInfo => connInfo;
    }
}
