/*
 * Drives the app's screens against the fixture's Device. xUnit creates a new AppJobTests for each
 * test, so the constructor resets the Device to the same two tags every time, while the app, its
 * current screen and Messages carry over between tests. Tests press buttons or send Device
 * commands such as "trigger", then wait for a screen's text or for a line the Device prints.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Device = Handheld.Device;
using Obrovan.HandheldApi;
using Obrovan.HandheldApi.CommunicationPort;
using RetailDemoApp;
using Program = RetailDemoApp.Program;
using Xunit;

// One test a job of the app, each through its screen against the stand-in, as a user drives it.
[Collection("app")]
public class AppJobTests
{
    private const string Sgtin = "3074257BF7194E4000001A85", Other = "E20000000000000000000001";
    private readonly AppFixture app;

    public AppJobTests(AppFixture fixture)
    {
        app = fixture;
        app.Device.Execute("notags");
        app.Device.Execute("tag " + Sgtin);
        // Other gets a TID and further arguments; its 45 is the RSSI the Monitor test expects,
        // while Sgtin is expected at 60.
        app.Device.Execute("tag " + Other + " E2801130AABBCCDD 45 1");
    }

    [Fact]
    public void StartConnectsAndShowsInventory()
    {
        Assert.Contains(app.StartMessages, m => m.Contains("paired and connected"));
        Assert.Equal(FormName.Inventory, app.StartForm);
    }

    [Fact]
    public void ChosenReaderIsTheOneConnected()
    {
        // Each StartDevice appends another entry to BLUETOOTH_DEVICES, so the new port finds
        // several handhelds.
        Device second = app.StartDevice(), third = app.StartDevice();
        try
        {
            BluetoothCommunicationPort port = new BluetoothCommunicationPort();
            // The found-handhelds event is passed to the wait screen's private handler, so the
            // reader choice runs as in the app; the fixture answers the reader dialog with
            // ChosenReader.
            port.OnMultipleHandheldsFound += (s, e) => app.Form(FormName.WaitScreen).GetType()
                .GetMethod("frmWaitScreen_OnMultipleHandheldsFound", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(app.Form(FormName.WaitScreen), new object[] { s, e });
            app.ChosenReader = 2;
            third.Execute("battery 33");
            // Connect runs on the UI thread through WaitFor and is retried every 100 ms for up to
            // 15 seconds.
            Assert.True(app.WaitFor(port.Connect, 15000));
            byte[] reply = new byte[5];
            port.WriteData(new byte[] { 0x06, 0x03, 0x01, 0xFC }, 0, 4);
            Assert.Equal(5, port.ReadData(reply, 0, 5));
            // Only the third Device was given battery 33, so 33 in the reply shows that index 2
            // connected to it.
            Assert.Equal(new byte[] { 0x06, 0x04, 0x81, 33 }, reply.Take(4));
            port.Dispose();
        }
        finally
        {
            second.Stop();
            third.Stop();
        }
    }

    [Theory]
    [InlineData(FormName.Inventory)]
    [InlineData(FormName.HighVolumeInventory)]
    public void InventoryListsEachTagOnceUntilCleared(FormName screen)
    {
        app.Show(screen);
        app.Device.Execute("trigger");
        // The count label reads "2" once both tags are listed.
        Assert.True(app.WaitFor(() => app.Text(screen, "lblNumberOfItems") == "2"));
        app.DeviceSays("read EPCs");
        Assert.Equal(new[] { Sgtin, Other }, app.Items(screen, "lbInventoryItemsList").OrderBy(x => x));
        // Clearing waits until the second trigger has reached the Device, which it shows by
        // printing "LED steady".
        app.DeviceSays("LED steady", () => app.Device.Execute("trigger"));
        app.Press(screen, "btnClear");
        Assert.Empty(app.Items(screen, "lbInventoryItemsList"));
        // After clearing, the count label reads "0 " with a trailing space, unlike the "2" shown
        // while listing.
        Assert.Equal("0 ", app.Text(screen, "lblNumberOfItems"));
    }

    [Theory]
    [InlineData(FormName.Inventory, "read EPCs")]
    [InlineData(FormName.Monitor, "read EPCs")]
    [InlineData(FormName.Read, "read EPCs")]
    [InlineData(FormName.Barcode, "barcode decode")]
    public void ScreensWaitForTheTrigger(FormName screen, string command)
    {
        app.Show(screen);
        System.Threading.Thread.Sleep(1000); // a read sent before an earlier pause still takes its seek time
        // DeviceSays fails with TrueException when the text does not appear, so this asserts that
        // nothing was sent within 1.5 seconds of showing the screen without a trigger.
        Assert.Throws<Xunit.Sdk.TrueException>(() => app.DeviceSays(command, null, 1500));
        app.DeviceSays(command, () => app.Device.Execute("trigger"));
    }

    [Fact]
    public void MonitorListsRssiAndEpcOfEachCycle()
    {
        app.Show(FormName.Monitor);
        app.Device.Execute("trigger");
        Assert.True(app.WaitFor(() => app.Items(FormName.Monitor, "lbMonitorItemsList").Length == 2));
        // Each line is "rssi", then the tag's RSSI, then its EPC; sorting makes the order of reads
        // irrelevant.
        Assert.Equal(new[] { "rssi 45 " + Other, "rssi 60 " + Sgtin }, app.Items(FormName.Monitor, "lbMonitorItemsList").OrderBy(x => x));
        app.Device.Execute("trigger");
    }

    [Fact]
    public void BarcodeShowsTypeAndValueAndReadsAgain()
    {
        app.Show(FormName.Barcode);
        app.Device.Execute("barcode 1 HELLO");
        app.Device.Execute("trigger");
        Assert.True(app.WaitFor(() => app.Text(FormName.Barcode, "lblBarcode") == "HELLO"));
        // Type 1 given to the Device must show as Ean8; the second read checks only the value.
        Assert.Equal(BarcodeType.Ean8.ToString(), app.Text(FormName.Barcode, "lblTypeValue"));
        app.Device.Execute("barcode 3 4006381333931");
        app.Device.Execute("trigger");
        Assert.True(app.WaitFor(() => app.Text(FormName.Barcode, "lblBarcode") == "4006381333931"));
        app.Device.Execute("barcode");
    }

    [Fact]
    public void NfcCardShowsTheSerialNumberAndClearReadsAgain()
    {
        app.Show(FormName.NFCCard);
        app.Device.Execute("nfc 305419896");
        Assert.True(app.WaitFor(() => app.Text(FormName.NFCCard, "lblSerialNumberValue") == "305419896"));
        app.Device.Execute("nfc 42");
        // The next card is set before Clear, so the label changing to 42 shows that Clear started
        // a new read.
        app.Press(FormName.NFCCard, "btnClear");
        Assert.True(app.WaitFor(() => app.Text(FormName.NFCCard, "lblSerialNumberValue") == "42"));
        app.Device.Execute("nfc");
    }

    [Fact]
    public void ReadSingleShowsPureIdentityOrHexAndClearReadsAgain()
    {
        app.Show(FormName.Read);
        app.Press(FormName.Read, "btnClear");
        app.Device.Execute("trigger");
        Assert.True(app.WaitFor(() => app.Items(FormName.Read, "lbReadSingle").Length == 2));
        // Sgtin is shown as its pure identity URI, while Other is shown as its hex EPC.
        Assert.Equal(new[] { Other, "urn:epc:id:sgtin:0614141.812345.6789" }, app.Items(FormName.Read, "lbReadSingle").OrderBy(x => x));
        app.Press(FormName.Read, "btnClear");
        // After Other is removed and the list is cleared, a new read shows only the URI.
        app.Device.Execute("untag " + Other);
        app.Device.Execute("trigger");
        Assert.True(app.WaitFor(() => app.Items(FormName.Read, "lbReadSingle").SequenceEqual(new[] { "urn:epc:id:sgtin:0614141.812345.6789" })));
    }

    [Theory]
    [InlineData("", "zero length")]
    [InlineData("ABC", "multiple of four")]
    [InlineData("ABCG", "not hexadecimal")]
    public void WriteRefusesBadInput(string input, string message)
    {
        app.Show(FormName.Write);
        app.OnUi(() => app.Control(FormName.Write, "tbEPCCode").Text = input);
        // Each input breaks one rule: the empty string, 3 characters that are not a multiple of
        // four, and 4 characters that include a non-hex G.
        Assert.Contains(message, app.NewMessage(() => app.Press(FormName.Write, "checkValue")));
    }

    [Fact]
    public void WriteSucceedsWithOneTagOnlyAndRewritesIt()
    {
        app.Show(FormName.Write);
        app.OnUi(() => app.Control(FormName.Write, "tbEPCCode").Text = "3074257BF7194E4000001A86");
        app.Press(FormName.Write, "checkValue");
        // With two tags in the field the write fails; after Other is removed, the single tag is
        // written and the Device holds the new EPC; with no tags it fails again.
        Assert.Contains("failed", app.NewMessage(() => app.Device.Execute("trigger")));
        app.Device.Execute("untag " + Other);
        Assert.Contains("succeeded", app.NewMessage(() => app.Device.Execute("trigger")));
        Assert.Equal("3074257BF7194E4000001A86", string.Concat(app.Device.Tags.Single().Epc.Select(b => b.ToString("X2"))));
        app.Device.Execute("notags");
        app.Press(FormName.Write, "checkValue");
        Assert.Contains("failed", app.NewMessage(() => app.Device.Execute("trigger")));
    }

    [Fact]
    public void BatteryShowsThePercentageAndRefreshes()
    {
        app.Device.Execute("battery 42");
        app.Show(FormName.Battery);
        Assert.True(app.WaitFor(() => app.Text(FormName.Battery, "lblBattery") == "42 %"));
        Assert.Equal(42, app.OnUi(() => ((ProgressBar)app.Control(FormName.Battery, "pbBatteryLife")).Value));
        app.Device.Execute("battery 77");
        app.Press(FormName.Battery, "btnRefresh");
        Assert.True(app.WaitFor(() => app.Text(FormName.Battery, "lblBattery") == "77 %"));
    }

    [Fact]
    public void DetectorSettingsReachTheHandheldAndDisconnectReconnects()
    {
        app.Show(FormName.DetectorSettings);
        // ckbOff toggles on each click, so the first click turns the CW signal on and the second
        // turns it off.
        app.DeviceSays("CW signal on", () => app.Click(FormName.DetectorSettings, "ckbOff"));
        app.DeviceSays("CW signal off", () => app.Click(FormName.DetectorSettings, "ckbOff"));
        app.DeviceSays("vibrate", () => app.Press(FormName.DetectorSettings, "btnVibrate"));
        app.DeviceSays("beep tune 0", () => app.Press(FormName.DetectorSettings, "btnBeep"));
        // The Device prints "link opened" within 30 seconds once the app reconnects after
        // Disconnect, and the app returns to DetectorSettings with WaitScreen as the previous
        // form.
        app.DeviceSays("link opened", () => app.Press(FormName.DetectorSettings, "btnDisconnect"), 30000);
        Assert.True(app.WaitFor(() => Program.Manager.CurrentForm == FormName.DetectorSettings, 15000));
        Assert.Equal(FormName.WaitScreen, Program.Manager.PreviousForm);
    }

    [Fact]
    public void LostHandheldShowsTheWaitScreenUntilItReturns()
    {
        app.Show(FormName.Battery);
        app.Device.Stop();
        Assert.True(app.WaitFor(() => Program.Manager.CurrentForm == FormName.WaitScreen, 20000));
        app.OnUi(() => { Program.Manager.ShowForm(FormName.WaitScreen); return 0; }); // a second disconnect
        // Showing the wait screen again while it is up must leave it visible.
        Assert.True(app.OnUi(() => app.Form(FormName.WaitScreen).Visible));
        // Restarting the Device must bring the app back, with a region set, to the Battery screen
        // it left.
        app.DeviceSays("set region", app.Device.Start, 20000);
        Assert.True(app.WaitFor(() => Program.Manager.CurrentForm == FormName.Battery, 20000));
    }
}
