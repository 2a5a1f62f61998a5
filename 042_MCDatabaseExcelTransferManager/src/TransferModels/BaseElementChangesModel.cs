using System.Collections.Generic;
using RenroTo.Models;

namespace MCDatabaseExcelTransferManager.TransferModels
{
    /// <summary>
    /// The changed attributes of one product, group or variant (attribute name and the sheet row it was read from).
    /// </summary>
    public class BaseElementChangesModel
    {
        public BaseElementChangesModel(BaseElement baseElement, Dictionary<string, int> changedAttributes, int baseElementExcelRow)
        {
            BaseElement = baseElement;
            ChangedAttributes = changedAttributes;
            BaseElementExcelRow = baseElementExcelRow;
        }

        public BaseElement BaseElement { get; }

        public Dictionary<string, int> ChangedAttributes { get; }

        public int BaseElementExcelRow { get; set; }

        /// <summary> The adjustments read from the sheet for the element's sound points (in row order). </summary>
        public List<string> AdjustmentList { get; } = new List<string>();
    }
}
