// Stand-in for the GarnoNex product editor program (GarnoNex.exe): records how it was started, connects back to the channel given by /PIPE: and answers the host's QueryBegin with Finish, or with Cancel when started with /Answer:Cancel.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using IxvaNo.WcfAPI.GarnoNex;

namespace GarnoNex
{
    static class Program
    {
        static int Main(string[] args)
        {
            string pipe = null;
            var answer = MessageStatus.Finish;
            foreach (var arg in args)
            {
                if (arg.StartsWith("/PIPE:", StringComparison.OrdinalIgnoreCase)) pipe = arg.Substring("/PIPE:".Length);
                if (arg.Equals("/Answer:Cancel", StringComparison.OrdinalIgnoreCase)) answer = MessageStatus.Cancel;
            }

            // Every start is appended to GarnoNex.log beside this program (or the file named by GARNONEX_LOG).
            var log = Environment.GetEnvironmentVariable("GARNONEX_LOG");
            if (string.IsNullOrEmpty(log))
                log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GarnoNex.log");
            Record(log, "started: " + string.Join(" ", args));

            if (string.IsNullOrEmpty(pipe))
                return 0;

            var serializer = new DataContractSerializer(typeof(MessageParams));
            var binding = new NetTcpBinding(SecurityMode.None) { SendTimeout = TimeSpan.FromHours(24) };
            var factory = new ChannelFactory<IMessageChannel>(binding, new EndpointAddress(pipe));
            var channel = factory.CreateChannel();

            var query = (MessageParams)serializer.ReadObject(XmlReader.Create(new StringReader(channel.TakeMessage())));
            Record(log, "received: " + query.Status + " " + query.QpdFile);
            if (query.Status != MessageStatus.QueryBegin)
                answer = MessageStatus.Cancel;

            var reply = new MessageParams { QpdFile = query.QpdFile, Status = answer };
            var writer = new StringWriter();
            using (var xml = XmlWriter.Create(writer))
                serializer.WriteObject(xml, reply);
            channel.PostMessage(writer.ToString());
            Record(log, "answered: " + answer);

            ((IClientChannel)channel).Close();
            factory.Close();
            return 0;
        }

        static void Record(string log, string line)
        {
            Console.WriteLine(line);
            File.AppendAllText(log, line + Environment.NewLine);
        }
    }
}
