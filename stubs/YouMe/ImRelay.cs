// Stands in for the YouMe IM service's delivery between the players on this machine (the service is
// not rebuilt): with the setting YOUME_IM_RELAY (host:port of this machine) each player's IM stand-in
// hands the messages it sends to the relay there, which passes them on to the other players. The first
// player to reach for the relay listens there and is the relay; when it quits, the next one to send
// becomes it. A message goes as a line of JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;

namespace YIMEngine
{
    internal static class ImRelay
    {
        private static readonly object gate = new object();
        private static readonly List<StreamWriter> peers = new List<StreamWriter>();
        private static bool reached;

        /// <summary>A message from another player, on the relay's thread.</summary>
        internal static Action<IMMessage> Received;

        /// <summary>Becomes the relay that the setting names, or reaches it; nothing without the setting.</summary>
        internal static void Reach()
        {
            string address = Environment.GetEnvironmentVariable("YOUME_IM_RELAY");
            lock (gate)
            {
                if (reached || string.IsNullOrEmpty(address))
                    return;
                reached = true;
            }
            string[] parts = address.Split(':');
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(parts[0]), int.Parse(parts[1]));
            TcpListener listener = new TcpListener(endPoint);
            try
            {
                listener.Start();
            }
            catch (SocketException)
            {
                // Another player is the relay.
                TcpClient relay = new TcpClient();
                relay.Connect(endPoint);
                Attach(relay, true);
                return;
            }
            new Thread(() => { while (true) Attach(listener.AcceptTcpClient(), false); }) { IsBackground = true }.Start();
        }

        internal static void Send(IMMessage message)
        {
            Reach();
            Pass(JsonConvert.SerializeObject(message), null);
        }

        /// <summary>Reads the messages of a player (or of the relay) on a thread of its own.</summary>
        private static void Attach(TcpClient client, bool isRelay)
        {
            StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            lock (gate)
                peers.Add(writer);
            new Thread(() =>
            {
                try
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Pass(line, writer);
                        Received(JsonConvert.DeserializeObject<IMMessage>(line));
                    }
                }
                catch (IOException) { }
                lock (gate)
                {
                    peers.Remove(writer);
                    if (isRelay)
                        reached = false;
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>To every player reached but the one it came from.</summary>
        private static void Pass(string line, StreamWriter from)
        {
            lock (gate)
                foreach (StreamWriter peer in peers.ToArray())
                    if (peer != from)
                    {
                        try { peer.WriteLine(line); }
                        catch (IOException) { peers.Remove(peer); }
                    }
        }
    }
}
