/*
 * Opens a server channel named by the command-line options and sends the client one query-begin
 * message carrying the database path. It then turns the outcome into the exit code: -2 when no
 * channel opens, -1 when sending fails, and otherwise a code from the client's reply status.
 */
using System;

using IxvaNo.WcfAPI.GarnoNex;


namespace IxvaNo.WcfAPI.App
{
    class Program
    {
        static int Main(string[] args)
        {
            // Variables
            string channelID = string.Empty;
            string argumentsName = string.Empty;
            string qpdFile = string.Empty;

            // Get arguments
            foreach (string arg in args)
            {
                // An option given twice keeps its last value, and a missing option leaves its
                // value empty.
                if (arg.StartsWith("/Create:")) channelID = arg.Substring("/Create:".Length);
                if (arg.StartsWith("/Arguments:")) argumentsName = arg.Substring("/Arguments:".Length);
                if (arg.StartsWith("/Database:")) qpdFile = arg.Substring("/Database:".Length);
            }

            // Create server channel
            WcfServerHandler<IxvaNo.WcfAPI.GarnoNex.MessageParams> serverHandler = 
                WcfServerHandler<IxvaNo.WcfAPI.GarnoNex.MessageParams>.OpenChannel(channelID, argumentsName);
            if (serverHandler == null)
            {
                return -2;
            }

            // Query first data to client
            IxvaNo.WcfAPI.GarnoNex.MessageParams message = new IxvaNo.WcfAPI.GarnoNex.MessageParams();
            message.QpdFile = qpdFile;
            message.Status = MessageStatus.QueryBegin;
            int result = serverHandler.SendCallbackMessage(message);
            // This pause comes before the send result is checked, so a failed send also waits 100
            // ms.
            System.Threading.Thread.Sleep(100);
            if (result < 0) // Failed messaging to client
            {
                return -1;
            }
            // Any reply status other than Finish or Cancel yields 0.
            if (serverHandler.MessageFromClient.Status == MessageStatus.Finish) return 3;

            if (serverHandler.MessageFromClient.Status == MessageStatus.Cancel) return 2;
            return 0;
        }
    }
}
