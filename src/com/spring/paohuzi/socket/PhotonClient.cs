/*
 * Keeps one Photon TCP connection and routes what arrives to listeners keyed by the raw byte of
 * the operation or event code. Nothing is delivered until update() runs peer.Service(), which
 * calls the nested PeerListener; that listener tracks isConnected, logs in once connected, and
 * passes each response or event through dispatch. Because send() drops anything sent while
 * isConnected is false, callers must wait for the Connect status. The listener tables and
 * connection state are static, shared by every caller.
 */
using System;
using System.Collections.Generic;
using ALMETRA.Operations;
using ExitGames.Client.Photon;
using garnotix.units;

namespace com.spring.paohuzi.socket
{
    /// <summary>
    /// The game server connection: one PhotonPeer, serviced by update(), and listeners per
    /// operation (return code and parameters) and per event (parameters), called in the order
    /// they were added. When the connection opens it logs in with UserClient.login().
    /// </summary>
    public static class PhotonClient
    {
        /// <summary>
        /// Null until the first connect(). Each connect() replaces it, and disConnect() leaves the
        /// old object in place.
        /// </summary>
        static PhotonPeer peer;
        /// <summary>
        /// One instance serves every peer that connect() makes, and it reads and writes
        /// PhotonClient's static state.
        /// </summary>
        static readonly PeerListener peerListener = new PeerListener();
        static readonly Dictionary<byte, List<Action<int, PhotonData>>> opListeners = new Dictionary<byte, List<Action<int, PhotonData>>>();
        static readonly Dictionary<byte, List<Action<PhotonData>>> evtListeners = new Dictionary<byte, List<Action<PhotonData>>>();

        /// <summary>
        /// Set true only by the Connect status. Set false by disConnect() or by a Disconnect or
        /// ExceptionOnConnect status.
        /// </summary>
        public static bool isConnected;
        /// <summary>Set by LoginPanel; nothing here reads it.</summary>
        public static bool isNeedConnect;

        /// <summary>Opens a new connection to "host:port" for the application app.</summary>
        public static void connect(string address, string app)
        {
            // Disconnects any earlier peer and clears isConnected, so sends fail until the new
            // peer reports Connect.
            disConnect();
            peer = new PhotonPeer(peerListener, ConnectionProtocol.Tcp);
            // This only starts connecting. The result comes later as a status delivered through
            // update().
            peer.Connect(address, app);
        }

        public static void disConnect()
        {
            if (peer != null)
            {
                // The peer is not set to null, so update() keeps servicing it and its Disconnect
                // status can still arrive.
                peer.Disconnect();
            }
            isConnected = false;
        }

        /// <summary>Hands what arrived (status, responses, events) to the listeners.</summary>
        public static void update()
        {
            if (peer != null)
            {
                // Service() runs the PeerListener callbacks synchronously, so every listener runs
                // inside this call on the caller's thread.
                peer.Service();
            }
        }

        /// <summary>Sends op with parameters given as ParameterCode, value, ParameterCode, value ...</summary>
        public static void send(OperationCode op, params object[] pairs)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            // Reads values in key/value pairs. With five arguments it takes (0,1) and (2,3), and
            // the unpaired fifth is ignored.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                // A code given twice keeps its last value.
                parameters[(byte)(ParameterCode)pairs[i]] = pairs[i + 1];
            }
            // A send while disconnected is logged and dropped, not queued.
            if (peer == null || !isConnected)
            {
                LogManager.warn("not connected, not sent:", op);
                return;
            }
            LogManager.debug("send", op);
            // The true argument asks Photon to send it reliably.
            peer.OpCustom((byte)op, parameters, true);
        }

        public static void addOpListener(OperationCode op, Action<int, PhotonData> listener) { add(opListeners, (byte)op, listener); }
        public static void removeOpListener(OperationCode op, Action<int, PhotonData> listener) { remove(opListeners, (byte)op, listener); }
        public static void addEvtListener(EventCode evt, Action<PhotonData> listener) { add(evtListeners, (byte)evt, listener); }
        public static void removeEvtListener(EventCode evt, Action<PhotonData> listener) { remove(evtListeners, (byte)evt, listener); }

        static void add<D>(Dictionary<byte, List<D>> dict, byte code, D listener) where D : Delegate
        {
            List<D> list;
            if (!dict.TryGetValue(code, out list))
            {
                list = dict[code] = new List<D>();
            }
            // Delegates are compared by target and method, so adding the same handler twice still
            // calls it only once.
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        static void remove<D>(Dictionary<byte, List<D>> dict, byte code, D listener) where D : Delegate
        {
            List<D> list;
            if (dict.TryGetValue(code, out list))
            {
                // Removing an unknown listener does nothing. An emptied list stays in the
                // dictionary.
                list.Remove(listener);
            }
        }

        /// <summary>
        /// Calls the listeners of code over a copy: one removed meanwhile is skipped, one whose
        /// Unity target was destroyed is dropped, and one that throws is logged.
        /// </summary>
        static void dispatch<D>(Dictionary<byte, List<D>> dict, byte code, Action<D> call) where D : Delegate
        {
            List<D> list;
            if (!dict.TryGetValue(code, out list))
            {
                return;
            }
            // Listeners added during dispatch wait for the next message.
            foreach (D listener in list.ToArray())
            {
                // Skips a listener that an earlier one removed during this dispatch.
                if (!list.Contains(listener))
                {
                    continue;
                }
                // Unity objects compare false once destroyed. Only delegates whose Target is
                // itself a Unity object are checked.
                if (listener.Target is UnityEngine.Object target && !target)
                {
                    list.Remove(listener);
                    continue;
                }
                try
                {
                    call(listener);
                }
                catch (Exception e)
                {
                    // The exception is logged and the remaining listeners still run.
                    LogManager.fail(listener.Method.Name, e);
                }
            }
        }

        class PeerListener : IPhotonPeerListener
        {
            public void DebugReturn(DebugLevel level, string message)
            {
                LogManager.debug("photon", level, message);
            }

            public void OnStatusChanged(StatusCode statusCode)
            {
                LogManager.debug("status", statusCode);
                switch (statusCode)
                {
                    case StatusCode.Connect:
                        // Set before login() so that any send() it makes passes the isConnected
                        // check.
                        isConnected = true;
                        UserClient.login();
                        break;
                    // Any other status is only logged.
                    case StatusCode.Disconnect:
                    case StatusCode.ExceptionOnConnect:
                        isConnected = false;
                        LogManager.warn("disconnected:", statusCode);
                        break;
                }
            }

            public void OnOperationResponse(OperationResponse response)
            {
                LogManager.debug("op", (OperationCode)response.OperationCode, response.ReturnCode);
                // Built once and shared by every listener of this response.
                PhotonData data = PhotonData.get(response.Parameters);
                dispatch(opListeners, response.OperationCode, l => l(response.ReturnCode, data));
            }

            public void OnEvent(EventData eventData)
            {
                LogManager.debug("event", (EventCode)eventData.Code);
                PhotonData data = PhotonData.get(eventData.Parameters);
                dispatch(evtListeners, eventData.Code, l => l(data));
            }
        }
    }
}
