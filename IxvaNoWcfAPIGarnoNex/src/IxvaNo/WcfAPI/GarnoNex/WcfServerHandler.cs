using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using System.Xml;

namespace IxvaNo.WcfAPI.GarnoNex
{
    /// <summary>
    /// Server end of the channel to an editor program. OpenChannel hosts the channel on this
    /// machine, starts the editor with the channel address appended to its arguments and waits
    /// until the editor connects back. Messages of type T go to the editor with
    /// SendCallbackMessage; its answer is kept in MessageFromClient.
    /// </summary>
    public class WcfServerHandler<T> where T : class
    {
        /// <summary>How long the editor has to start and connect back.</summary>
        static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(60);

        readonly object sync_ = new object();
        readonly DataContractSerializer serializer_ = new DataContractSerializer(typeof(T));
        ServiceHost host_;
        Process client_;
        bool connected_;
        bool clientExited_;
        string outgoing_;
        bool answered_;

        WcfServerHandler()
        {
        }

        /// <summary>The last message the editor answered with, or null before any answer.</summary>
        public T MessageFromClient { get; private set; }

        /// <summary>The address the editor is given to connect to.</summary>
        string address_;

        /// <summary>
        /// Opens the channel and starts the program clientExe with clientArguments followed by the
        /// channel address. Returns null when the channel cannot be hosted, the program cannot be
        /// started, or it exits or times out before connecting.
        /// </summary>
        public static WcfServerHandler<T> OpenChannel(string clientExe, string clientArguments)
        {
            var handler = new WcfServerHandler<T>();
            try
            {
                handler.address_ = "net.tcp://127.0.0.1:" + FreePort() + "/GarnoNex/" + Guid.NewGuid().ToString("N");
                handler.host_ = new ServiceHost(new ChannelService(handler));
                handler.host_.AddServiceEndpoint(typeof(IMessageChannel), CreateBinding(), handler.address_);
                handler.host_.Open();

                var startInfo = new ProcessStartInfo(clientExe, (clientArguments ?? string.Empty) + handler.address_);
                startInfo.UseShellExecute = false;
                handler.client_ = new Process();
                handler.client_.StartInfo = startInfo;
                handler.client_.EnableRaisingEvents = true;
                handler.client_.Exited += (s, e) => handler.OnClientExited();
                handler.client_.Start();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Cannot open channel: " + ex.Message);
                handler.Close(false);
                return null;
            }

            lock (handler.sync_)
            {
                var deadline = DateTime.UtcNow + ConnectTimeout;
                while (!handler.connected_ && !handler.clientExited_ && DateTime.UtcNow < deadline)
                    Monitor.Wait(handler.sync_, TimeSpan.FromMilliseconds(200));
                if (handler.connected_)
                    return handler;
            }

            Console.Error.WriteLine("Cannot open channel: the editor did not connect.");
            handler.Close(false);
            return null;
        }

        /// <summary>
        /// Sends a message to the editor and waits for its answer. Returns 0 when the editor
        /// answered, -1 when it went away without answering.
        /// </summary>
        public int SendCallbackMessage(T message)
        {
            var text = Serialize(message);
            lock (sync_)
            {
                if (clientExited_)
                    return -1;
                answered_ = false;
                outgoing_ = text;
                Monitor.PulseAll(sync_);
                while (!answered_ && !clientExited_)
                    Monitor.Wait(sync_);
                return answered_ ? 0 : -1;
            }
        }

        internal static NetTcpBinding CreateBinding()
        {
            var binding = new NetTcpBinding(SecurityMode.None);
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = TimeSpan.FromHours(24);
            return binding;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        string TakeMessage()
        {
            lock (sync_)
            {
                connected_ = true;
                Monitor.PulseAll(sync_);
                while (outgoing_ == null && !clientExited_)
                    Monitor.Wait(sync_);
                var text = outgoing_;
                outgoing_ = null;
                return text;
            }
        }

        void PostMessage(string text)
        {
            var message = Deserialize(text);
            lock (sync_)
            {
                MessageFromClient = message;
                answered_ = true;
                Monitor.PulseAll(sync_);
            }
        }

        void OnClientExited()
        {
            bool connected, answered;
            lock (sync_)
            {
                clientExited_ = true;
                connected = connected_;
                answered = answered_;
                Monitor.PulseAll(sync_);
            }
            // Before the editor connected, OpenChannel closes the channel itself.
            if (connected)
                Close(answered);
        }

        /// <summary>Closes the channel; without graceful, pending calls are dropped at once.</summary>
        void Close(bool graceful)
        {
            var host = Interlocked.Exchange(ref host_, null);
            if (host == null)
                return;
            try
            {
                if (graceful && host.State == CommunicationState.Opened)
                    host.Close(TimeSpan.FromSeconds(5));
                else
                    host.Abort();
            }
            catch (Exception)
            {
                host.Abort();
            }
        }

        string Serialize(T message)
        {
            using (var writer = new StringWriter())
            {
                using (var xml = XmlWriter.Create(writer))
                    serializer_.WriteObject(xml, message);
                return writer.ToString();
            }
        }

        T Deserialize(string text)
        {
            using (var reader = XmlReader.Create(new StringReader(text)))
                return (T)serializer_.ReadObject(reader);
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        class ChannelService : IMessageChannel
        {
            readonly WcfServerHandler<T> handler_;

            public ChannelService(WcfServerHandler<T> handler)
            {
                handler_ = handler;
            }

            public string TakeMessage()
            {
                return handler_.TakeMessage();
            }

            public void PostMessage(string message)
            {
                handler_.PostMessage(message);
            }
        }
    }
}
