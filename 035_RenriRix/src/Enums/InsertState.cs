namespace RenriRix.Enums
{
    /// <summary>
    /// Where a received product is on its way to the drawing: download, finalize, insert. The host plug-ins also use
    /// Processing/Finished/Error for their own insert.
    /// </summary>
    public enum InsertState
    {
        NotStarted = 0,
        Downloading,
        Downloaded,
        Finalized,
        Inserting,
        InsertAttempted,
        InsertedSuccessfully,
        DownloadFailed,
        InsertFailed,
        Processing,
        Finished,
        Error
    }
}
