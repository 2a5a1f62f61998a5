namespace RenriRix.Handlers
{
    /// <summary>
    /// A host's own handling of the page's calls; a non-null result takes the call over.
    /// </summary>
    public delegate CustomFunctionInvokeResult CustomFunctionInvokeHandler(string functionName, string data);

    /// <summary>
    /// Result of a host's handling of a page call: the data the browse gives back, the value the page gets, and whether
    /// the window closes.
    /// </summary>
    public class CustomFunctionInvokeResult
    {
        public object ResultData { get; set; }
        public object ReturnValue { get; set; }
        public bool CloseDialog { get; set; }
    }
}
