using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace TPPenUT
{
    /// <summary>
    /// Messages between copies of the program over .NET Remoting IPC. The copy that subscribes
    /// to MessageReceived serves the port; another copy sends to it with SendMessage.
    /// </summary>
    public class IpcMessageSender<T>
    {
        private readonly string portName;
        private readonly string objectName;
        private Receiver receiver;

        public IpcMessageSender(string portName, string objectName)
        {
            this.portName = portName;
            this.objectName = objectName;
        }

        public event MessageEventHandler<T> MessageReceived
        {
            add
            {
                if (receiver == null)
                {
                    Hashtable properties = new Hashtable();
                    properties.Add("name", portName);
                    properties.Add("portName", portName);
                    ChannelServices.RegisterChannel(new IpcServerChannel(properties, null), Environment.OSVersion.Platform == PlatformID.Win32NT);
                    receiver = new Receiver();
                    RemotingServices.Marshal(receiver, objectName, typeof(Receiver));
                }
                receiver.Received += value;
            }
            remove
            {
                if (receiver != null)
                {
                    receiver.Received -= value;
                }
            }
        }

        /// <summary>
        /// Hands the message to the copy that serves the port; throws when none does.
        /// </summary>
        public void SendMessage(T message)
        {
            if (ChannelServices.GetChannel("ipc client") == null)
            {
                Hashtable properties = new Hashtable();
                properties.Add("name", "ipc client");
                ChannelServices.RegisterChannel(new IpcClientChannel(properties, null), Environment.OSVersion.Platform == PlatformID.Win32NT);
            }
            Receiver remote = (Receiver)Activator.GetObject(typeof(Receiver), "ipc://" + portName + "/" + objectName);
            remote.Receive(message);
        }

        /// <summary>
        /// The object served on the port; raises Received in the serving copy.
        /// </summary>
        public class Receiver : MarshalByRefObject
        {
            public event MessageEventHandler<T> Received;

            public void Receive(T message)
            {
                MessageEventHandler<T> handler = Received;
                if (handler != null)
                {
                    handler(this, new MessageEventArgs<T>(message));
                }
            }

            public override object InitializeLifetimeService()
            {
                return null;
            }
        }
    }
}
