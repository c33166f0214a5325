// Stand-in for the servers that the scripts download from (the privacy-policy hosts and the
// cross-promotion host), which can't be had here. It takes requests in proxy form, where the
// request names the host, and answers a GET for host H and path P with the file H/P under the
// content folder; a path that ends in "/" gets the index.json in it. Anything else is a 404.
// It listens on 127.0.0.1 only, so it reads the requests itself: HttpListener takes a request that
// names another host only when it listens on every address.
// Arguments: CONTENT_FOLDER PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class WebServer
{
    public static void Main(string[] args)
    {
        TcpListener listener = Start(int.Parse(args[1]));
        Console.WriteLine("Serving " + args[0] + " on " + listener.LocalEndpoint);
        Serve(listener, args[0]);
    }

    public static TcpListener Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        return listener;
    }

    public static void Serve(TcpListener listener, string content)
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                try { Answer(stream, content); }
                catch (IOException) { }
            }
        }
    }

    static void Answer(NetworkStream stream, string content)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        string[] request = (reader.ReadLine() ?? "").Split(' ');
        string host = null, line;
        while (!string.IsNullOrEmpty(line = reader.ReadLine()))
            if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();

        string file = null;
        if (request.Length == 3 && request[0] == "GET")
        {
            Uri url = request[1].StartsWith("/") ? new Uri("http://" + host + request[1]) : new Uri(request[1]);
            string path = Path.GetFullPath(Path.Combine(content, url.Host, Uri.UnescapeDataString(url.AbsolutePath).TrimStart('/')));
            if (path.EndsWith("/")) path += "index.json";
            if (path.StartsWith(Path.GetFullPath(content)) && File.Exists(path)) file = path;
        }

        byte[] body = file != null ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not Found");
        string type = file == null ? "text/plain" : file.EndsWith(".png") ? "image/png" : "application/json";
        string head = (file != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: " + type
            + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
        stream.Write(Encoding.ASCII.GetBytes(head));
        stream.Write(body);
    }
}
