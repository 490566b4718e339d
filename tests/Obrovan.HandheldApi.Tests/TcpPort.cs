/*
 * Carries the handheld link over a loopback TCP connection. Connect opens a TcpClient and starts a
 * background thread that raises OnDataReceived every 10 ms while unread bytes wait; the reader
 * then pulls them with ReadData, which returns 0 instead of blocking when nothing is there.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Obrovan.HandheldApi.CommunicationQueue;

// The handheld's serial link as a loopback TCP connection.
public sealed class TcpPort : ICommunicationPort
{
    private readonly int port;
    private TcpClient client;

    public TcpPort(int port) { this.port = port; }

    public static int FreePort()
    {
        // Binding port 0 lets the system pick a free port, which is read back and released, so it
        // is free only at that moment.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public event EventHandler OnDataReceived;

    public bool Connected { get { return client != null && client.Connected; } }

    public bool Connect()
    {
        try
        {
            TcpClient c = new TcpClient("127.0.0.1", port);
            client = c;
            // The thread watches its own client c, so a later Connect does not change which socket
            // it polls; it ends once that socket is closed.
            new Thread(() =>
            {
                while (c.Connected)
                {
                    if (c.Available > 0 && OnDataReceived != null) OnDataReceived(this, EventArgs.Empty);
                    Thread.Sleep(10);
                }
            }) { IsBackground = true }.Start();
            return true;
        }
        catch (SocketException) { return false; }
    }

    public bool Disconnect() { Dispose(); return true; }

    public int WriteData(byte[] buffer, int offset, int length)
    {
        try { client.GetStream().Write(buffer, offset, length); return length; }
        catch (Exception) { return 0; }
    }

    public int ReadData(byte[] buffer, int offset, int length)
    {
        try { return client.Available > 0 ? client.GetStream().Read(buffer, offset, length) : 0; }
        catch (Exception) { return 0; }
    }

    public void Dispose() { if (client != null) client.Close(); }
}
