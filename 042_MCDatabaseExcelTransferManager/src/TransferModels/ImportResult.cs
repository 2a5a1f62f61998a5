using System.Collections.Generic;

namespace MCDatabaseExcelTransferManager.TransferModels
{
    /// <summary>
    /// The outcome of an import: the changes per product, group or variant, and a return code
    /// (0 = nothing imported, 1 = imported, 2 = the file is locked).
    /// </summary>
    public class ImportResult
    {
        public List<BaseElementChangesModel> ProductChangeModels { get; set; } = new List<BaseElementChangesModel>();

        public string DatabaseName { get; set; }

        public int ReturnCode { get; set; }

        public bool IsTechnicalData { get; set; }
    }
}
