/*
 * Tests the handheld API against a Device reached through a loopback TcpPort. HandheldFixture
 * starts the Device with one extra tag, opens a Session and a PresentationFacade on it, and blocks
 * until the facade reports a connection; xUnit shares that one fixture among all HandheldTests.
 * Each test tells the Device what to report through Execute, then calls Next, which subscribes to
 * a named event by reflection before running the action, so an event raised during the action is
 * not missed.
 */
using System;
using System.Linq;
using System.Threading;
using Handheld;
using Obrovan.EPC.TDT;
using Obrovan.HandheldApi;
using Xunit;

// One handheld stand-in with a second tag (an NXP TID without XTID), and a connected session on it.
public sealed class HandheldFixture : IDisposable
{
    public const string DefaultEpc = "3074257BF7194E4000001A85", SecondEpc = "300000000000000000000B02";
    public readonly Device Device;
    public readonly TcpPort Port;
    public readonly Session Session;
    public readonly PresentationFacade Facade;

    public HandheldFixture()
    {
        int port = TcpPort.FreePort();
        Device = new Device(port);
        Device.Execute("tag " + SecondEpc + " E2006894000000B2");
        Device.Start();
        Port = new TcpPort(port);
        Session = new Session(Port, true);
        Facade = new PresentationFacade(Session);
        // The constructor waits up to 15 seconds for OnConnect and fails the whole fixture if it
        // never comes, so every test starts on a connected facade.
        ManualResetEvent connected = new ManualResetEvent(false);
        Facade.OnConnect += (s, e) => connected.Set();
        Assert.True(connected.WaitOne(15000), "not connected");
    }

    // Does act and returns the first event args of the event that pass the check.
    public static T Next<T>(object source, string eventName, Action act, Func<T, bool> check = null, int milliseconds = 5000) where T : EventArgs
    {
        T got = null;
        ManualResetEvent done = new ManualResetEvent(false);
        // Events that fail the check are ignored and the wait goes on; with no check, the first
        // event of any kind ends it.
        EventHandler<T> handler = (s, e) => { if (check == null || check(e)) { got = e; done.Set(); } };
        var info = source.GetType().GetEvent(eventName);
        info.AddEventHandler(source, handler);
        // Removing the handler in finally keeps handlers from piling up on the shared source,
        // whether the wait succeeded or the assertion threw.
        try
        {
            act();
            Assert.True(done.WaitOne(milliseconds), "no " + eventName);
            return got;
        }
        finally { info.RemoveEventHandler(source, handler); }
    }

    public void Dispose()
    {
        Facade.Dispose();
        Session.Dispose();
        Port.Dispose();
        Device.Stop();
    }
}

public class HandheldTests : IClassFixture<HandheldFixture>
{
    private readonly HandheldFixture f;

    public HandheldTests(HandheldFixture fixture) { f = fixture; }

    [Fact]
    public void DeviceInformationComesFromTheDetailsSentOnConnecting()
    {
        // A session built with false, on a port nothing listens on, has never received connect
        // details, so its serial number stays at the default "0".
        using (Session unconnected = new Session(new TcpPort(TcpPort.FreePort()), false))
        {
            Assert.Equal("0", unconnected.HandheldGetInformation().SerialNumber);
        }
        DeviceInfo info = f.Facade.HandheldGetInformation();
        // The loop re-reads the same DeviceInfo object, so it ends early only if that object is
        // filled in once the connect details arrive; it waits at most 50 × 100 ms = 5 seconds.
        for (int i = 0; i < 50 && info.SerialNumber == "0"; i++) Thread.Sleep(100);
        Assert.Equal("RFHH A 042", info.ObrovanProductionCode);
        Assert.Equal("042", info.SerialNumber);
        Assert.Equal("2000", info.ModelNumber);
        Assert.Equal("1.2.3", info.FirmwareVersion);
        Assert.Equal("2.0.1", info.HardwareVersion);
    }

    [Fact]
    public void ConnectsWhateverCameBeforeTheHandheld()
    {
        int port = TcpPort.FreePort();
        Device device = new Device(port);
        // An earlier session on another port is created and disposed, and a tag read is queued
        // before the Device listens; the session to the Device must still connect once Start runs
        // inside Next.
        Session earlier = new Session(new TcpPort(TcpPort.FreePort()), true);
        Session session = new Session(new TcpPort(port), true);
        earlier.Dispose();
        PresentationFacade facade = new PresentationFacade(session);
        facade.RfidReadTag();
        try
        {
            HandheldFixture.Next<EventArgs>(facade, "OnConnect", device.Start, null, 15000);
        }
        finally
        {
            facade.Dispose();
            session.Dispose();
            device.Stop();
        }
    }

    [Fact]
    public void SupportedRegionsCarryTheDeviceMask()
    {
        f.Device.Execute("regions 5");
        var e = HandheldFixture.Next<ReceiveSupportedRegionsEventArgs>(f.Facade, "OnReceiveSupportedRegions", f.Session.RfidGetSupportedRegions);
        Assert.Equal(5, e.RegionFlags);
    }

    [Theory]
    [InlineData(null, RfidEpcMdid.Impinj, 0x130, true)]
    [InlineData(HandheldFixture.SecondEpc, RfidEpcMdid.Nxp, 0x894, false)]
    public void ReadTagGivesTheDetailsOfTheTid(string epc, RfidEpcMdid mdid, int model, bool xtid)
    {
        var e = HandheldFixture.Next<ReadDetailedTagInformationEventArgs>(f.Facade, "OnReadDetailedTagInformation", () =>
        {
            // A null epc reads with no selected EPC, and the first data row expects the details of
            // the Device's default tag; the second row selects SecondEpc, whose TID the fixture
            // set. The read completes only after the simulated button push.
            f.Facade.RfidReadTag(epc == null ? null : new EpcCode(epc));
            f.Facade.SimulateButtonPush();
        });
        Assert.Equal(mdid, e.TagMdid);
        Assert.Equal(model, e.TagModelNumber);
        Assert.Equal(xtid, e.TagXtid);
    }

    [Fact]
    public void WrittenUserMemoryIsReadBack()
    {
        Select select = new Select(new EpcCode(HandheldFixture.SecondEpc));
        // The write offset 1 counts 16-bit words, so the four bytes land at bytes 2 to 5. Reading
        // 4 words from word 0 then returns 8 bytes with zeros around them, as the expected hex
        // shows.
        HandheldFixture.Next<RfidWriteDataMoreTagsAvailableEventArgs>(f.Session, "OnSessionRfidWriteDataMoreTagsAvailable",
            () => f.Session.RfidWriteData(new byte[] { 0xAB, 0xCD, 0x12, 0x34 }, RfidEpcMemoryBank.UserMemory, 1, 100, 20, select, null));
        var e = HandheldFixture.Next<RfidReadDataEventArgs>(f.Session, "OnSessionRfidReadData",
            () => f.Session.RfidReadData(RfidEpcMemoryBank.UserMemory, 0, 4, 100, 20, select, null));
        Assert.Equal("0000ABCD12340000", string.Concat(e.Data.Select(b => b.ToString("X2"))));
        Assert.False(e.MoreTagsAvailable);
    }

    [Fact]
    public void BatteryLevelIsTheDevicePercentage()
    {
        f.Device.Execute("battery 37");
        // The check skips any battery event that still carries an earlier value; only 37 ends the
        // wait.
        HandheldFixture.Next<ReceiveBatteryPercentageEventArgs>(f.Facade, "OnReceiveBatteryPercentage", f.Facade.HandheldGetBatteryPercentage, e => e.Percentage == 37);
    }

    [Theory]
    [InlineData("low", "OnLowBatteryWarning")]
    [InlineData("empty", "OnEmptyBatteryStatus")]
    [InlineData("charging", "OnChargingStatus")]
    [InlineData("trigger", "OnPushButton")]
    [InlineData("shake", "OnShake")]
    public void DeviceReportsRaiseTheirEvents(string command, string eventName)
    {
        // Execute answers with text starting with "sent" when the report went out; the assertion
        // runs inside the action, so a refused command fails before the wait.
        HandheldFixture.Next<EventArgs>(f.Facade, eventName, () => Assert.StartsWith("sent", f.Device.Execute(command)));
    }

    [Fact]
    public void SimulatedButtonPushIsAButtonPush()
    {
        HandheldFixture.Next<EventArgs>(f.Facade, "OnPushButton", f.Facade.SimulateButtonPush);
    }
}
