// Stands in for the game server and its web side, which are not rebuilt: the wire of the gateway
// and game connections as the client's src/Networking reads and writes it. A packet is a 2-byte
// little-endian length (counting itself) and a body; the first body, the security key
// (ACCOUNT_BEGIN), goes out in clear, every later body both ways is XORed with the side's key,
// which steps on once a packet (KgEncipher). Values are little-endian, as BitConverter gives them.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>Builds one packet body.</summary>
class PacketWriter
{
    readonly MemoryStream mBody = new MemoryStream();

    public PacketWriter(byte protocol) { Byte(protocol); }

    public PacketWriter Byte(byte v) { mBody.WriteByte(v); return this; }
    public PacketWriter UShort(ushort v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, v); mBody.Write(b); return this; }
    public PacketWriter Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); mBody.Write(b); return this; }
    public PacketWriter UInt(uint v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(b, v); mBody.Write(b); return this; }
    public PacketWriter Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); mBody.Write(b); return this; }
    public PacketWriter Bytes(byte[] v) { mBody.Write(v, 0, v.Length); return this; }
    public PacketWriter Zeros(int n) { return Bytes(new byte[n]); }

    /// <summary>A variable-length packet: the id, a 2-byte size counting itself and the body, then the body's bytes.</summary>
    public static PacketWriter Sized(byte protocol, PacketWriter body)
    {
        byte[] b = body.ToArray();
        return new PacketWriter(protocol).UShort((ushort)(b.Length + 2)).Bytes(b);
    }

    /// <summary>UTF-8 in exactly size bytes, zero-filled or cut.</summary>
    public PacketWriter FixedString(string s, int size)
    {
        byte[] b = new byte[size];
        byte[] text = Encoding.UTF8.GetBytes(s ?? "");
        Array.Copy(text, b, Math.Min(size, text.Length));
        return Bytes(b);
    }

    public PacketWriter CString(string s) { return Bytes(Encoding.UTF8.GetBytes(s ?? "")).Byte(0); }

    public byte[] ToArray() { return mBody.ToArray(); }
}

/// <summary>Reads one packet body in order.</summary>
class PacketReader
{
    readonly byte[] mData;
    int mPos;

    public PacketReader(byte[] data) { mData = data; }

    public byte Byte() { return mData[mPos++]; }
    public ushort UShort() { return BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); }
    public short Short() { return BinaryPrimitives.ReadInt16LittleEndian(Take(2)); }
    public int Int() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }
    public uint UInt() { return BinaryPrimitives.ReadUInt32LittleEndian(Take(4)); }
    public byte[] Bytes(int n) { return Take(n).ToArray(); }

    /// <summary>A zero-padded UTF-8 field of size bytes, cut at its first zero.</summary>
    public string FixedString(int size)
    {
        ReadOnlySpan<byte> b = Take(size);
        int end = b.IndexOf((byte)0);
        return Encoding.UTF8.GetString(end < 0 ? b : b.Slice(0, end));
    }

    public string CString()
    {
        int end = Array.IndexOf(mData, (byte)0, mPos);
        if (end < 0) throw new InvalidDataException("string without its terminator");
        string s = Encoding.UTF8.GetString(mData, mPos, end - mPos);
        mPos = end + 1;
        return s;
    }

    /// <summary>
    /// UTF-8 bytes of a string whose length the client wrote as string.Length (UTF-16 units):
    /// characters are taken until that many units are read.
    /// </summary>
    public string Utf16CountedString(int units)
    {
        var sb = new StringBuilder();
        Decoder decoder = Encoding.UTF8.GetDecoder();
        char[] chars = new char[2];
        while (sb.Length < units)
        {
            if (mPos >= mData.Length) throw new InvalidDataException("packet too short");
            sb.Append(chars, 0, decoder.GetChars(mData, mPos++, 1, chars, 0));
        }
        return sb.ToString();
    }

    ReadOnlySpan<byte> Take(int n)
    {
        if (n < 0 || mPos + n > mData.Length) throw new InvalidDataException("packet too short");
        var s = new ReadOnlySpan<byte>(mData, mPos, n);
        mPos += n;
        return s;
    }
}

/// <summary>
/// One client connection (gateway or game): sends the security key first, then ciphers each packet.
/// </summary>
class Connection : IDisposable
{
    const int HeaderLength = 2;
    public const byte SecurityKeyProtocol = 32;

    readonly TcpClient mClient;
    readonly NetworkStream mStream;
    readonly object mSendLock = new object();
    uint mSendKey;
    uint mRecvKey;

    public string Peer { get; private set; }

    public Connection(TcpClient client)
    {
        mClient = client;
        mClient.NoDelay = true;
        mStream = client.GetStream();
        Peer = client.Client.RemoteEndPoint.ToString();

        // ACCOUNT_BEGIN: protocol 32, mode 0, 6 reserved, client key, 5 reserved, server key, 21 reserved.
        uint clientKey = (uint)Random.Shared.NextInt64(1, uint.MaxValue);
        uint serverKey = (uint)Random.Shared.NextInt64(1, uint.MaxValue);
        byte[] begin = new PacketWriter(SecurityKeyProtocol).Byte(0).Zeros(6).UInt(clientKey).Zeros(5).UInt(serverKey).Zeros(21).ToArray();
        Write(begin);
        mRecvKey = NE_GETKEY(clientKey);
        mSendKey = NE_GETKEY(serverKey);
    }

    static uint NE_GETKEY(uint seed)
    {
        return seed * 2654435761u + 0x9E3779B9u;
    }

    /// <summary>XOR with the key's bytes, low byte first, then the key steps on (the client's KgEncipher).</summary>
    static void Cipher(byte[] body, ref uint key)
    {
        for (int i = 0; i < body.Length; i++)
            body[i] ^= (byte)(key >> ((i & 3) * 8));
        key = key * 1103515245u + 12345u;
    }

    public void Send(PacketWriter packet)
    {
        byte[] body = packet.ToArray();
        lock (mSendLock)
        {
            Cipher(body, ref mSendKey);
            // A connection that has closed takes nothing more: its own reader ends it and its role leaves the
            // world, so a packet sent to it on another role's thread does not end that role's connection.
            try { Write(body); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }
    }

    void Write(byte[] body)
    {
        byte[] frame = new byte[HeaderLength + body.Length];
        BinaryPrimitives.WriteUInt16LittleEndian(frame, checked((ushort)frame.Length));
        Buffer.BlockCopy(body, 0, frame, HeaderLength, body.Length);
        mStream.Write(frame, 0, frame.Length);
    }

    /// <summary>The next deciphered body, or null once the client has closed.</summary>
    public byte[] Receive()
    {
        byte[] head = ReadExactly(HeaderLength);
        if (head == null) return null;
        int size = BinaryPrimitives.ReadUInt16LittleEndian(head);
        if (size <= HeaderLength) throw new InvalidDataException("invalid packet size " + size);
        byte[] body = ReadExactly(size - HeaderLength);
        if (body == null) return null;
        Cipher(body, ref mRecvKey);
        return body;
    }

    byte[] ReadExactly(int n)
    {
        byte[] b = new byte[n];
        try
        {
            mStream.ReadExactly(b, 0, n);
        }
        catch (EndOfStreamException)
        {
            return null;
        }
        catch (IOException)
        {
            return null;
        }
        return b;
    }

    public void Dispose()
    {
        mClient.Close();
    }

    /// <summary>Ends the connection from the server's side, as a dropped line does: its reader gets the end.</summary>
    public void Drop()
    {
        mClient.Client.Shutdown(SocketShutdown.Both);
    }
}

/// <summary>Takes the connections of one port, each on its own thread.</summary>
static class Listener
{
    public static void Start(string name, IPAddress address, int port, Action<Connection> serve)
    {
        var listener = new TcpListener(address, port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Run(name, client, serve)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    static void Run(string name, TcpClient client, Action<Connection> serve)
    {
        Connection connection = null;
        try
        {
            connection = new Connection(client);
            Console.WriteLine("[{0}] {1} connected", name, connection.Peer);
            serve(connection);
        }
        catch (Exception e)
        {
            Console.WriteLine("[{0}] {1}", name, e.InnerException ?? e);
        }
        finally
        {
            if (connection != null)
            {
                Console.WriteLine("[{0}] {1} closed", name, connection.Peer);
                connection.Dispose();
            }
            else
                client.Close();
        }
    }
}
