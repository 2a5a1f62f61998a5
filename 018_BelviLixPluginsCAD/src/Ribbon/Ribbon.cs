/*
 * Describes what a plugin puts on the ribbon. A Ribbon holds the panel title, panel visibility, an
 * optional split-button ID and a list of RibbonCommand entries, and RibbonApplication reads these
 * to build the buttons. Each RibbonCommand keeps its command string, texts and images, and its
 * bitmaps are converted to WPF image sources when it is constructed.
 */
using System.Collections.Generic;
using System.Windows.Media;
using BelviLix.Plugins.Application.Converters;
using BelviLix.Plugins.Models.CustomerData;

namespace BelviLix.Plugins.CAD.Ribbon
{
    public class Ribbon
    {
        public Ribbon()
        {
        }

        /// <summary>
        /// Two or more commands give a split button and exactly one gives a single button; an empty
        /// list gives neither, so RibbonApplication adds no button unless SplitButtonId is set.
        /// </summary>
        public bool SplitButton => Commands.Count >= 2;

        public bool SingleButton => Commands.Count == 1;

        public string SplitButtonId { get; set; }

        public List<RibbonCommand> Commands { get; set; } = new List<RibbonCommand>();

        public string PanelTitle { get; set; } = CustomerSpecificData.ManufacturerName;

        public bool PanelVisibility { get; set; } = true;
    }

    public class RibbonCommand
    {
        public RibbonCommand(
            string executeCommand,
            string id,
            string commandName,
            string expandedTooltip,
            string shortTooltip,
            System.Drawing.Bitmap largeImage,
            System.Drawing.Bitmap smallImage,
            System.Drawing.Bitmap tooltipImage)
        {
            ExecCommand = executeCommand;
            Id = id;
            CommandName = commandName;

            ExpandedTooltip = expandedTooltip;
            ShortTooltip = shortTooltip;

            LargeImage = BitmapToImageSource.Convert(largeImage);
            SmallImage = BitmapToImageSource.Convert(smallImage);
            TooltipImage = BitmapToImageSource.Convert(tooltipImage);
        }

        public string Id { get; }

        public string ExecCommand { get; }

        public string CommandName { get; }

        public string ExpandedTooltip { get; }

        public string ShortTooltip { get; }

        public ImageSource LargeImage { get; }

        public ImageSource SmallImage { get; }

        public ImageSource TooltipImage { get; }

        /// <summary>
        /// Prefixing the module ID keeps buttons from different modules apart even when their
        /// command IDs are equal; module "Pumps" with ID "insert" gives "Pumps-insert".
        /// </summary>
        public string UniqueId()
        {
            return CustomerSpecificData.ModuleId + "-" + Id;
        }
    }
}
