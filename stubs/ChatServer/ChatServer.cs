// Stand-in for the chat server (a game's server): a small TCP relay on loopback that keeps rooms
// and passes each room message to the room's members, the sender included; a message from outside
// a room is answered NotJoinedToRoom. Frames: type (ushort), room, user, text (strings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ChatServer
{
    public class ChatRelay : IDisposable
    {
        const ushort JoinRoom = 1001, LeaveRoom = 1002, RoomMessage = 1003, NotJoinedToRoom = 1004;
        readonly TcpListener listener;
        readonly Dictionary<string, List<BinaryWriter>> rooms = new Dictionary<string, List<BinaryWriter>>();

        public ChatRelay(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            var reader = new BinaryReader(stream, Encoding.UTF8);
            var writer = new BinaryWriter(stream, Encoding.UTF8);
            try
            {
                while (true)
                {
                    ushort type = reader.ReadUInt16();
                    string room = reader.ReadString(), user = reader.ReadString(), text = reader.ReadString();
                    List<BinaryWriter> members;
                    lock (rooms)
                    {
                        if (!rooms.TryGetValue(room, out members)) rooms[room] = members = new List<BinaryWriter>();
                        if (type == JoinRoom && !members.Contains(writer)) members.Add(writer);
                        if (type == LeaveRoom) members.Remove(writer);
                        members = new List<BinaryWriter>(members);
                    }
                    if (type == JoinRoom || type == LeaveRoom) Send(writer, type, room, user, "");
                    else if (type == RoomMessage)
                    {
                        if (!members.Contains(writer)) Send(writer, NotJoinedToRoom, room, user, "");
                        else foreach (var m in members) Send(m, RoomMessage, room, user, text);
                    }
                }
            }
            catch (IOException) { }
            finally
            {
                lock (rooms) foreach (var r in rooms.Values) r.Remove(writer);
                client.Close();
            }
        }

        static void Send(BinaryWriter w, ushort type, string room, string user, string text)
        {
            lock (w)
            {
                try { w.Write(type); w.Write(room); w.Write(user); w.Write(text); w.Flush(); }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }

        public void Dispose() => listener.Stop();
    }
}
