using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tests
{
    public static class Http
    {
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A raw GET, so that the path reaches the server as written (no client normalizes it).
        /// </summary>
        public static string Request(int port, string path)
        {
            using (var client = new TcpClient("127.0.0.1", port))
            {
                byte[] request = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.0\r\nHost: 127.0.0.1\r\n\r\n");
                client.GetStream().Write(request, 0, request.Length);
                return new StreamReader(client.GetStream()).ReadToEnd();
            }
        }
    }
}
