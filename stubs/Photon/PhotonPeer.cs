// Stand-in for the Photon client library (ExitGames.Client.Photon): a TCP peer whose callbacks run in Service().
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public enum StatusCode
    {
        ExceptionOnConnect = 1023,
        Connect = 1024,
        Disconnect = 1025,
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }

    public class PhotonPeer
    {
        readonly IPhotonPeerListener listener;
        readonly Queue<Action> queue = new Queue<Action>(); // also the lock for client and stream
        TcpClient client;
        NetworkStream stream;

        /// <summary>
        /// protocolType is ignored: this stub always connects over TCP, whereas Photon's PhotonPeer
        /// uses UDP when it is given ConnectionProtocol.Udp.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        // serverAddress is "host:port"; the outcome arrives as a status change in Service().
        public bool Connect(string serverAddress, string applicationName)
        {
            var tcp = new TcpClient();
            lock (queue)
            {
                if (client != null) return false;
                client = tcp;
            }
            new Thread(() => Run(tcp, serverAddress, applicationName)) { IsBackground = true }.Start();
            return true;
        }

        public void Disconnect()
        {
            lock (queue)
            {
                if (client == null) return;
                Close();
                queue.Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
            }
        }

        /// <summary>
        /// sendReliable is ignored because every message goes over the one TCP stream; Photon over
        /// UDP sends the operation unreliably when it is false.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            NetworkStream s;
            lock (queue) s = stream;
            if (s == null) return false;
            var m = new Protocol.Message { Kind = Protocol.Request, Code = customOpCode, Parameters = customOpParameters };
            try
            {
                // The request is written at once on the calling thread, while Photon queues it
                // until Service() or SendOutgoingCommands() sends it.
                lock (s) Protocol.WriteMessage(s, m);
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                return false;
            }
        }

        // Hands queued status changes, responses and events to the listener on the caller's thread.
        public void Service()
        {
            while (true)
            {
                Action a;
                lock (queue)
                {
                    if (queue.Count == 0) return;
                    a = queue.Dequeue();
                }
                a();
            }
        }

        void Run(TcpClient tcp, string address, string app)
        {
            NetworkStream s;
            try
            {
                int colon = address.LastIndexOf(':');
                tcp.Connect(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
                s = tcp.GetStream();
                Protocol.WriteMessage(s, new Protocol.Message { Kind = Protocol.Init, Text = app });
            }
            catch (Exception e)
            {
                tcp.Close();
                lock (queue)
                {
                    if (client != tcp) return; // Disconnect() came first
                    client = null;
                    queue.Enqueue(() =>
                    {
                        listener.DebugReturn(DebugLevel.ERROR, "connect " + address + ": " + e.Message);
                        listener.OnStatusChanged(StatusCode.ExceptionOnConnect);
                    });
                }
                return;
            }
            lock (queue)
            {
                if (client != tcp) return;
                stream = s;
                queue.Enqueue(() => listener.OnStatusChanged(StatusCode.Connect));
            }
            try
            {
                for (Protocol.Message m; (m = Protocol.ReadMessage(s)) != null; )
                    lock (queue) queue.Enqueue(Dispatch(m));
            }
            catch (Exception) { } // socket closed or unreadable data: both end the connection
            lock (queue)
            {
                if (client != tcp) return;
                Close();
                queue.Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
            }
        }

        Action Dispatch(Protocol.Message m)
        {
            if (m.Kind == Protocol.Response)
            {
                var r = new OperationResponse { OperationCode = m.Code, ReturnCode = m.ReturnCode, DebugMessage = m.Text, Parameters = m.Parameters };
                return () => listener.OnOperationResponse(r);
            }
            var ev = new EventData { Code = m.Code, Parameters = m.Parameters };
            return () => listener.OnEvent(ev);
        }

        void Close()
        {
            client.Close();
            client = null;
            stream = null;
        }
    }
}
