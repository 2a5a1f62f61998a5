using System.Collections.Generic;
using RenroTo.Models;
using MCDatabaseExcelTransferManager.Utils;

namespace MCDatabaseExcelTransferManager
{
    public partial class ImportManager
    {
        /// <summary>
        /// Reads the cells of one record of a structured attribute: one cell per member of the record,
        /// starting at col in the given row. The sound points (QvDpLwPoints) have the adjustment in their
        /// first column, so for them the list starts with the adjustment. expectedLength is the number of
        /// columns read.
        /// </summary>
        /// <param name="mcKeyText">attribute name</param>
        /// <param name="existingBaseElement">element the attribute belongs to</param>
        /// <param name="col">first column of the record</param>
        /// <param name="row">row of the record</param>
        /// <param name="instance">record to read the members of</param>
        /// <param name="expectedLength">number of columns read</param>
        /// <param name="index">position of the record in the attribute's array</param>
        /// <returns>the cell texts in member order</returns>
        private List<string> GetNewValuesList(string mcKeyText, BaseElement existingBaseElement, int col, int row, object instance, out int expectedLength, int index)
        {
            var values = new List<string>();
            int column = col;

            if (mcKeyText == "QvDpLwPoints")
            {
                values.Add(workSheet.Cells[row, column].Text);
                column++;
            }

            foreach (var member in TransferCommonUtils.GetRecordMembers(instance.GetType()))
            {
                values.Add(workSheet.Cells[row, column].Text);
                column++;
            }

            expectedLength = column - col;
            return values;
        }
    }
}
