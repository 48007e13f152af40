/*
 * Connects to a chat server, joins one channel and relays chat both ways. Init must come before
 * Connect, which opens the socket, starts a background reader thread and sends the join. The
 * reader only queues callbacks into _events, and Update runs them on the main thread, so
 * subscribers never run on the socket thread. A write failure or any read error drops the writer
 * and queues OnDisconnected.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace DraviBex.ChatClient
{
    /// <summary>
    /// The chat client: talks to the chat server over TCP with the room protocol (MessageTypes);
    /// a socket thread reads, and the events reach the game on the engine's frame loop.
    /// Each frame is the type, the room, the user and the text.
    /// </summary>
    public class ChatClientUnity : MonoBehaviour
    {
        public event Action OnInit;
        public event Action OnConnected;
        public event Action OnDisconnected;
        public event Action<string> OnJoinChannel;
        public event Action<string> OnLeaveChannel;
        public event Action<string, string> OnReceiveMessage;

        /// <summary>
        /// Set in Start, so OnInit reaches only handlers subscribed before Start runs.
        /// </summary>
        public bool Inited { get; private set; }

        /// <summary>
        /// Filled by the reader thread and by failed sends, and drained by Update; a concurrent
        /// queue because both threads touch it.
        /// </summary>
        private readonly ConcurrentQueue<Action> _events = new ConcurrentQueue<Action>();
        private string _userName;
        private string _serverUri;
        private int _port;
        private string _channel;
        private TcpClient _client;
        /// <summary>
        /// Null until Connect succeeds and again after a disconnect; Send checks it, so messages
        /// sent at those times are dropped silently.
        /// </summary>
        private BinaryWriter _writer;

        void Start()
        {
            Inited = true;
            if (OnInit != null)
                OnInit();
        }

        public void Init(string userName, string serverUri, int port)
        {
            _userName = userName;
            _serverUri = serverUri;
            _port = port;
        }

        /// <summary>
        /// TcpClient.Connect blocks the caller until it connects or fails; on failure this logs and
        /// returns with no thread and no OnConnected. The id only names the reader thread.
        /// </summary>
        public void Connect(string channel, Guid id)
        {
            _channel = channel;
            try
            {
                _client = new TcpClient();
                _client.Connect(_serverUri, _port);
            }
            catch (SocketException ex)
            {
                Debug.LogWarning("ChatClient: can't connect to " + _serverUri + ":" + _port + ": " + ex.Message);
                return;
            }
            var stream = _client.GetStream();
            _writer = new BinaryWriter(stream, Encoding.UTF8);
            var reader = new BinaryReader(stream, Encoding.UTF8);
            // A background thread does not keep the process alive when the game quits.
            var thread = new Thread(() => Read(reader)) { IsBackground = true, Name = "ChatClient " + id };
            thread.Start();
            // OnConnected runs synchronously on the caller's thread, before the join frame is
            // sent.
            if (OnConnected != null)
                OnConnected();
            Send(MessageTypes.JoinRooom, channel, string.Empty);
        }

        /// <summary>
        /// toUser null: to the whole channel.
        /// </summary>
        public void SendChatMessage(string message, string toUser)
        {
            // For example "hello" to "pilot" is sent as "@pilot hello" to the channel.
            if (toUser != null)
                message = "@" + toUser + " " + message;
            Send(MessageTypes.RoomMessage, _channel, message);
        }

        private void Send(ushort type, string room, string text)
        {
            if (_writer == null)
                return;
            // Keeps the four fields of a frame together when Send is called from more than one
            // thread.
            lock (_writer)
            {
                try
                {
                    _writer.Write(type);
                    _writer.Write(room ?? string.Empty);
                    _writer.Write(_userName ?? string.Empty);
                    _writer.Write(text ?? string.Empty);
                    _writer.Flush();
                }
                catch (IOException)
                {
                    Disconnected();
                }
            }
        }

        private void Read(BinaryReader reader)
        {
            try
            {
                while (true)
                {
                    ushort type = reader.ReadUInt16();
                    // Declared inside the loop, so each queued lambda captures its own frame's
                    // values, not the latest ones.
                    string room = reader.ReadString(), user = reader.ReadString(), text = reader.ReadString();
                    // Frames of any other type are read in full and ignored, which keeps the
                    // stream aligned.
                    switch (type)
                    {
                        case MessageTypes.JoinRooom:
                            _events.Enqueue(() => { if (OnJoinChannel != null) OnJoinChannel(room); });
                            break;
                        case MessageTypes.LeaveRooom:
                            _events.Enqueue(() => { if (OnLeaveChannel != null) OnLeaveChannel(room); });
                            break;
                        case MessageTypes.RoomMessage:
                            var message = new RoomMessage { roomName = room, message = Encoding.UTF8.GetBytes(text), receiveMessageTime = DateTime.UtcNow };
                            _events.Enqueue(() => { if (OnReceiveMessage != null) OnReceiveMessage(user, Encoding.UTF8.GetString(message.message)); });
                            break;
                        case MessageTypes.NotJoinedToRoom:
                            _events.Enqueue(() => Debug.LogWarning("ChatClient: not joined to " + room));
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including end of stream when the server closes, ends the loop for
                // good.
                Disconnected();
            }
        }

        private void Disconnected()
        {
            _writer = null;
            _events.Enqueue(() => { if (OnDisconnected != null) OnDisconnected(); });
        }

        void Update()
        {
            Action action;
            while (_events.TryDequeue(out action))
                action();
        }

        void OnDestroy()
        {
            if (_client != null)
            {
                // The leave frame goes out before the socket closes; if already disconnected, Send
                // does nothing.
                Send(MessageTypes.LeaveRooom, _channel, string.Empty);
                _client.Close();
            }
        }
    }
}
