namespace IxvaNo.WcfAPI.GarnoNex
{
    /// <summary>
    /// State of the editing session carried by each message on the GarnoNex channel.
    /// </summary>
    public enum MessageStatus
    {
        None = 0,
        QueryBegin = 1,
        Finish = 3,
        Cancel = 2
    }
}
