// Stand-in for the asset-bundle web service that the TORVILOR updater downloads from: a small HTTP
// server on 127.0.0.1 (a free port) that answers each GET with the file of that path under one
// folder, or 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
    public sealed partial class BundleWebService : IDisposable
    {
        readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string m_Folder;

        public BundleWebService(string folder)
        {
            m_Folder = folder;
            m_Listener.Start();
            Task.Run(Serve);
        }

        // The address as the updater takes it: host and port.
        public string Address { get { return "127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = await m_Listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(client));
            }
        }

        void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string path = request.Length > 1 ? Path.Combine(m_Folder, Uri.UnescapeDataString(request[1]).TrimStart('/')) : string.Empty;
                byte[] body = request[0] == "GET" && File.Exists(path) ? File.ReadAllBytes(path) : null;
                string head = (body != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + (body ?? new byte[0]).Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                if (body != null) stream.Write(body);
            }
        }

        public void Dispose() { m_Listener.Stop(); }
    }
}
