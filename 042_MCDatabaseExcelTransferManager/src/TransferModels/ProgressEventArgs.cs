using System;

namespace MCDatabaseExcelTransferManager.TransferModels
{
    /// <summary>
    /// Announces an import: how many rows it reads, from which database sheet; a handler may cancel it.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int rowCount, string databaseName, bool isTechSheetSeparated)
        {
            RowCount = rowCount;
            DatabaseName = databaseName;
            IsTechSheetSeparated = isTechSheetSeparated;
        }

        public int RowCount { get; }

        public string DatabaseName { get; }

        public bool IsTechSheetSeparated { get; }

        public bool CancelImport { get; set; }
    }
}
