/*
 * Drives a Session over a TcpPort against a raw loopback socket that plays the device side. The
 * tests check the bytes a command sends, and check that a reply raises its event only when whole
 * and correct. The constructor opens the connection, and Dispose closes the session, port and
 * listener.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Obrovan.HandheldApi;
using Xunit;

// The frame rules of the communication queue, seen from a raw socket on the device side.
public sealed class FrameTests : IDisposable
{
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly TcpPort port;
    private readonly Session session;
    private readonly NetworkStream device;

    public FrameTests()
    {
        listener.Start();
        port = new TcpPort(((IPEndPoint)listener.LocalEndpoint).Port);
        session = new Session(port, false);
        // AcceptTcpClient blocks until a client connects, and only the port and session here
        // connect, so it must follow them.
        device = listener.AcceptTcpClient().GetStream();
        device.ReadTimeout = 5000;
    }

    private static byte[] Frame(byte code, params byte[] data)
    {
        byte[] frame = new byte[] { 0x06, (byte)(data.Length + 3), code }.Concat(data).Concat(new byte[1]).ToArray();
        // The checksum is the negated sum of every byte after 0x06, so those bytes sum to zero mod
        // 256. Frame(0x81, 44) gives 06 04 81 2C 4F, since 04+81+2C is 0xB1 and -0xB1 is 0x4F.
        frame[frame.Length - 1] = (byte)(-frame.Skip(1).Sum(b => b));
        return frame;
    }

    [Fact]
    public void CommandIsFramedWithItsChecksum()
    {
        session.RfidSetCWSignal(true, 0);
        byte[] frame = new byte[6];
        for (int read = 0; read < frame.Length; ) read += device.Read(frame, read, frame.Length - read);
        Assert.Equal(new byte[] { 0x06, 0x05, 0x2A, 0x01, 0x00, 0xD0 }, frame);
    }

    [Theory]
    [InlineData("bad checksum dropped")]
    [InlineData("noise skipped")]
    [InlineData("split over two reads")]
    public void RepliesAreTakenWhole(string rule)
    {
        byte[] good = Frame(0x81, 44);
        byte[] bad = Frame(0x81, 12);
        // Raising the checksum by one breaks it; the bad frame carries 12, so a result of 44 shows
        // it was dropped.
        bad[bad.Length - 1]++;
        var e = HandheldFixture.Next<HandheldReceiveBatteryPercentageEventArgs>(session, "OnSessionHandheldReceiveBatteryPercentage", () =>
        {
            if (rule == "bad checksum dropped") device.Write(bad, 0, bad.Length);
            if (rule == "noise skipped") device.Write(new byte[] { 0x01, 0x81, 0xFF }, 0, 3);
            if (rule == "split over two reads")
            {
                device.Write(good, 0, 2);
                Thread.Sleep(200);
                device.Write(good, 2, good.Length - 2);
            }
            else device.Write(good, 0, good.Length);
        });
        Assert.Equal(44, e.Percentage);
    }

    public void Dispose()
    {
        session.Dispose();
        port.Dispose();
        listener.Stop();
    }
}
