// Plain stand-in for the game's web servers (update files, location line, install and sales
// reports). Reached as an HTTP proxy on 127.0.0.1 only: a GET is answered from files/HOST/PATH,
// every POST with 200, printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class WebServers : IDisposable
{
    readonly TcpListener listener;
    readonly string root = Path.Combine(AppContext.BaseDirectory, "files");

    /// <summary>Every POST answered so far, as "URL BODY".</summary>
    public readonly List<string> Posts = new List<string>();

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public WebServers(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            string[] request = ReadLine(stream).Split(' ');
            string host = "";
            int length = 0;
            for (string header = ReadLine(stream); header != ""; header = ReadLine(stream))
            {
                int colon = header.IndexOf(':');
                if (colon < 0) continue;
                string name = header.Substring(0, colon).Trim().ToLowerInvariant(), value = header.Substring(colon + 1).Trim();
                if (name == "host") host = value;
                if (name == "content-length") length = int.Parse(value);
            }
            byte[] body = new byte[length];
            for (int read = 0; read < length;) read += stream.Read(body, read, length - read);
            Uri url = request[1].StartsWith("http") ? new Uri(request[1]) : new Uri("http://" + host + request[1]);

            int status = 200;
            byte[] answer;
            if (request[0] == "POST")
            {
                string line = url + " " + Encoding.UTF8.GetString(body);
                lock (Posts) Posts.Add(line);
                Console.WriteLine("POST " + line);
                answer = Encoding.UTF8.GetBytes("OK");
            }
            else
            {
                string file = Path.GetFullPath(Path.Combine(root, url.Host, url.AbsolutePath.TrimStart('/')));
                bool found = file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file);
                status = found ? 200 : 404;
                answer = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("not found");
                Console.WriteLine("GET " + url + " " + status);
            }
            string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(answer);
        }
    }

    static string ReadLine(Stream s)
    {
        StringBuilder line = new StringBuilder();
        for (int b = s.ReadByte(); b >= 0 && b != '\n'; b = s.ReadByte())
            if (b != '\r') line.Append((char)b);
        return line.ToString();
    }

    public void Dispose() { listener.Stop(); }

    public static void Main(string[] args)
    {
        using (WebServers servers = new WebServers(args.Length > 0 ? int.Parse(args[0]) : 8080))
        {
            Console.WriteLine("web servers' stand-in on 127.0.0.1:" + servers.Port);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
