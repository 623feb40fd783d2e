/*
 * Opens an IPv4 TCP connection to a host and port and exposes reads, writes and closing through a
 * NetworkStream over that socket.
 */
using System.Net.Sockets;

namespace Tinkerforge
{
    internal class SocketWrapper : ISocketWrapper
    {
        public void Close()
        {
            // The stream is closed first, then both directions are shut down before the socket is
            // released.
            stream.Close ();
            socket.Shutdown (SocketShutdown.Both);
            socket.Close ();
        }

        private Socket socket;
        private NetworkStream stream;

        public SocketWrapper (string host, int port)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Nagle's algorithm is off, so small writes are sent at once rather than batched.
            socket.NoDelay = true;
            try
            {
                socket.Connect(host, port);
            }
            catch
            {
                // A failed connect releases the socket before the exception goes on to the caller.
                socket.Close();
                throw;
            }
            stream = new NetworkStream(socket);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            // Returns the number of bytes read, which can be fewer than count; 0 means the peer
            // has closed the connection.
            return stream.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }
    }
}
