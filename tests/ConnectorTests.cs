/*
 * Runs the TORVILOR Connector against a real loopback TcpListener and checks what its receiver
 * hears on connect, send, read, a close or reset from the server, and a second connect. The nested
 * Client records each callback in a blocking queue that Next reads with a timeout, and every
 * accepted server socket is kept so Dispose can close it. Session ids count up per Connect,
 * including a failed one, and the order in which events come from the socket threads is not fixed,
 * which is why one test sorts them.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TORVILOR;
using UnityEngine;
using Xunit;

public class ConnectorTests : System.IDisposable
{
    // The caller's side: a Connector that is its own receiver, which sends its greeting, if any, on
    // connect. Connected and broken are recorded after Connector has set its state, with the session
    // id, so a test may send right after.
    class Client : Connector, IMsgReciever
    {
        public readonly BlockingCollection<string> Events = new BlockingCollection<string>();
        string mHeard;
        public byte[] Greeting;
        public Client() { Initialize(this); }
        /// <summary>
        /// This waits up to five seconds for the next event and gives "timeout" instead of blocking
        /// the test forever.
        /// </summary>
        public string Next() { return Events.TryTake(out string e, 5000) ? e : "timeout"; }
        public void Disconnect() { mClient.Disconnect(); }
        /// <summary>
        /// An event pairs the session id with the last receiver message, so "1 True connected True"
        /// reads as session 1, callback given this same connector, connect result true.
        /// </summary>
        protected override void OnConnected(int sid, bool result) { base.OnConnected(sid, result); Events.Add(sid + " " + mHeard); }
        protected override void OnBroken(int sid, string e) { base.OnBroken(sid, e); Events.Add(sid + " " + mHeard); }
        void IMsgReciever.OnConnected(Connector c, bool result) { mHeard = (c == this) + " connected " + result; if (result && Greeting != null) Send(Greeting); }
        void IMsgReciever.OnBroken(Connector c, string e) { mHeard = (c == this) + " broken " + e; }
        void IMsgReciever.OnMsgReaded(Connector c, byte[] data) { Events.Add("read " + Encoding.ASCII.GetString(data)); }
        void IMsgReciever.OnSended(Connector c, int bytesSent) { Events.Add("sent " + bytesSent); }
    }

    /// <summary>
    /// Port 0 lets the system pick a free port, which Port reads back after Start.
    /// </summary>
    readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
    readonly Client mClient = new Client();
    readonly List<Socket> mAccepted = new List<Socket>();
    int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

    public ConnectorTests() { Debug.History.Clear(); mListener.Start(); }

    // Each test ends with its connections closed, the client's quietly, so no later test hears them.
    public void Dispose()
    {
        mClient.Disconnect();
        mAccepted.ForEach(s => s.Close());
        mListener.Stop();
    }

    Socket Accept()
    {
        Task<Socket> t = mListener.AcceptSocketAsync();
        Assert.True(t.Wait(5000));
        // The five-second receive timeout makes a missing send fail the test instead of hanging
        // it; the socket is also kept for Dispose.
        t.Result.ReceiveTimeout = 5000;
        mAccepted.Add(t.Result);
        return t.Result;
    }

    static string Receive(Socket s)
    {
        byte[] buffer = new byte[64];
        // One Receive of up to 64 bytes is enough for these short payloads sent in a single write.
        return Encoding.ASCII.GetString(buffer, 0, s.Receive(buffer));
    }

    [Fact]
    public void ConnectReportsTrueAndRefusedPortReportsFalse()
    {
        mClient.Greeting = Encoding.ASCII.GetBytes("hi");
        mClient.Connect("127.0.0.1", Port);
        Socket server = Accept();
        // The connected and sent events come from different threads in either order, so both are
        // sorted before comparing.
        Assert.Equal(new[] { "1 True connected True", "sent 2" }, new[] { mClient.Next(), mClient.Next() }.OrderBy(e => e));
        Assert.Equal("hi", Receive(server));
        int port = Port;
        mListener.Stop();
        mClient.Connect("127.0.0.1", port);
        // With the listener stopped, the connect is refused; it still takes session 2 and reports
        // false.
        Assert.Equal("2 True connected False", mClient.Next());
    }

    [Fact]
    public void SendDeliversBytesOnlyAfterConnectAndWhenNotEmpty()
    {
        mClient.Send(Encoding.ASCII.GetBytes("early"));
        mClient.Connect("127.0.0.1", Port);
        Socket server = Accept();
        Assert.Equal("1 True connected True", mClient.Next());
        mClient.Send(null);
        mClient.Send(new byte[0]);
        // Sending before connecting, sending null and sending an empty array each log the same
        // error once, three lines in all.
        Assert.Equal(3, Debug.History.FindAll(l => l.StartsWith("Error: [Socket] 无法发送数据")).Count);
        mClient.Send(Encoding.ASCII.GetBytes("hello"));
        Assert.Equal("sent 5", mClient.Next());
        Assert.Equal("hello", Receive(server));
    }

    [Fact]
    public void BytesFromServerReachOnMsgReaded()
    {
        mClient.Connect("127.0.0.1", Port);
        Socket server = Accept();
        Assert.Equal("1 True connected True", mClient.Next());
        server.Send(Encoding.ASCII.GetBytes("abc"));
        Assert.Equal("read abc", mClient.Next());
        server.Send(Encoding.ASCII.GetBytes("de"));
        Assert.Equal("read de", mClient.Next());
    }

    [Fact]
    public void ServerCloseOrResetReachesOnBrokenAndStopsSending()
    {
        mClient.Connect("127.0.0.1", Port);
        Accept().Close();
        Assert.Equal("1 True connected True", mClient.Next());
        // An orderly close by the server is reported as broken with a fixed reason, both to the
        // receiver and in the error log.
        Assert.Equal("1 True broken [Socket] 连接已断开，原因：服务器关闭了连接", mClient.Next());
        Assert.Contains("Error: [Socket] 连接已断开，原因：服务器关闭了连接", Debug.History);
        mClient.Send(new byte[] { 1 });
        Assert.Equal("Error: [Socket] 无法发送数据，原因：未成功连接服务器 或 数据包为空！", Debug.History[Debug.History.Count - 1]);

        mClient.Connect("127.0.0.1", Port);
        Socket server = Accept();
        Assert.Equal("2 True connected True", mClient.Next());
        // A zero linger time makes Close send a reset, so the reason carries the system's own
        // connection-reset message.
        server.LingerState = new LingerOption(true, 0);
        server.Close();
        Assert.Equal("2 True broken [Socket] 连接已断开，原因：" + new SocketException((int)SocketError.ConnectionReset).Message, mClient.Next());
        Assert.Equal(0, mClient.Events.Count);
    }

    [Fact]
    public void SecondConnectDropsFirstClientQuietlyUnderNextSessionId()
    {
        mClient.Connect("127.0.0.1", Port);
        Socket first = Accept();
        Assert.Equal("1 True connected True", mClient.Next());
        mClient.Connect("127.0.0.1", Port);
        Socket second = Accept();
        Assert.Equal("2 True connected True", mClient.Next());
        // Receive returning 0 shows the first connection was closed by the client when it
        // reconnected, yet no broken event was queued.
        Assert.Equal(0, first.Receive(new byte[8]));
        mClient.Send(new byte[] { 65 });
        Assert.Equal("sent 1", mClient.Next());
        Assert.Equal("A", Receive(second));
        Assert.Equal(0, mClient.Events.Count);
    }
}
