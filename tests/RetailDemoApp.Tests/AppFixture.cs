/*
 * Starts the retail demo app for the tests. The constructor sends console output to a log, starts
 * a Device and names it in BLUETOOTH_DEVICES, then builds the Controller and FormsManager on a new
 * UI thread and waits up to 30 seconds for the Inventory screen. Tests reach the forms only
 * through OnUi, which runs code on that thread and waits for it to finish. A timer on the same
 * thread records the text of each message box in Messages, and DeviceSays watches the console log
 * for what the Device prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Device = Handheld.Device;
using RetailDemoApp;
using Program = RetailDemoApp.Program;
using Xunit;

// The app as Program joins it (Controller, FormsManager, wait screen) on its own UI thread, against a
// handheld stand-in on loopback. Xvfb has no window manager, so a form is activated once it is shown
// and deactivated when hidden, as on a desktop. Message boxes and the reader dialog are answered here.
public sealed class AppFixture : IDisposable
{
    public readonly Device Device;
    public readonly List<string> Messages = new List<string>();
    public readonly string[] StartMessages;
    public readonly FormName StartForm;
    public int ChosenReader = 1;
    private readonly StringWriter deviceLog = new StringWriter();
    private readonly TextWriter console;
    private Dictionary<FormName, Form> forms;
    private Form ui;

    public AppFixture()
    {
        // The Device's output goes to deviceLog through a synchronized wrapper, and DeviceLog
        // locks that same wrapper, so writes from other threads and reads do not overlap.
        console = TextWriter.Synchronized(deviceLog);
        Console.SetOut(console);
        Device = StartDevice();
        ManualResetEvent ready = new ManualResetEvent(false);
        Thread thread = new Thread(() =>
        {
            Program.Controller = new Controller();
            // Manager is a non-public static property of Program, and the forms dictionary is a
            // private field of FormsManager, so both are reached by reflection.
            typeof(Program).GetProperty("Manager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new FormsManager());
            forms = (Dictionary<FormName, Form>)typeof(FormsManager).GetField("forms", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Program.Manager);
            foreach (Form form in forms.Values)
            {
                Form f = form;
                f.VisibleChanged += (s, e) =>
                {
                    // Activation is queued with BeginInvoke so it runs after the show has
                    // finished; deactivation is called at once.
                    if (f.Visible) f.BeginInvoke(new Action(() => Call(f, "OnActivated")));
                    else Call(f, "OnDeactivate");
                };
            }
            // The timer ticks on this thread's message loop, which keeps running while a modal
            // dialog is open, so open dialogs are still answered every 100 ms.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) => Answer();
            answer.Start();
            ui = Program.Manager.GetCurrentForm();
            ui.Show();
            ready.Set();
            // Run has no main form and keeps the loop going until Dispose calls ExitThread.
            Application.Run();
        });
        thread.IsBackground = true;
        thread.Start();
        ready.WaitOne();
        Assert.True(WaitFor(() => Program.Manager.CurrentForm == FormName.Inventory, 30000), "not connected");
        StartForm = FormName.Inventory;
        lock (Messages) StartMessages = Messages.ToArray();
    }

    // A stand-in on a free loopback port, named in the Bluetooth setting with the ones before it.
    public Device StartDevice()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Device device = new Device(port);
        device.Start();
        string devices = Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES");
        Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", (devices == null ? "" : devices + ";") + "!D Hand " + port + "=127.0.0.1:" + port);
        return device;
    }

    private void Answer()
    {
        foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
        {
            if (open.GetType().Name == "MessageBoxForm")
            {
                // The message text is every private string instance field of the message box
                // joined with spaces, which is why tests match it with Contains.
                string text = string.Join(" ", open.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(open)));
                lock (Messages) Messages.Add(text);
                open.Close();
            }
            else if (open is ChooseReaderDialog dialog)
            {
                // The selection and the click are queued on the dialog's thread; ChosenReader is
                // an index into the discovered list and is 1 unless a test changes it.
                dialog.BeginInvoke(new Action(() =>
                {
                    dialog.lbxDiscoveredReaders.SelectedIndex = ChosenReader;
                    ((Button)dialog.Controls.Find("btnOk", true)[0]).PerformClick();
                }));
            }
        }
    }

    private static void Call(object target, string method, params object[] args)
    {
        MethodInfo info = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .First(m => m.Name == method && m.GetParameters().Length == Math.Max(args.Length, 1));
        info.Invoke(target, args.Length == 0 ? new object[] { EventArgs.Empty } : args);
    }

    public T OnUi<T>(Func<T> func)
    {
        return (T)ui.Invoke(func);
    }

    public bool WaitFor(Func<bool> condition, int milliseconds = 10000)
    {
        // The condition runs on the UI thread every 100 ms, so the default 10000 ms allows at most
        // 100 checks.
        for (int waited = 0; waited < milliseconds; waited += 100)
        {
            if (OnUi(condition)) return true;
            Thread.Sleep(100);
        }
        return false;
    }

    // Shows a screen from the menu; each step lets the activation it queued run first.
    public void Show(FormName name)
    {
        if (OnUi(() => Program.Manager.CurrentForm == name))
        {
            // If the screen is already shown, another screen is shown first (DetectorSettings when
            // the target is Battery, Battery otherwise), so the final ShowForm hides and shows the
            // target again and triggers a fresh activation.
            OnUi(() => { Program.Manager.ShowForm(name == FormName.Battery ? FormName.DetectorSettings : FormName.Battery); return 0; });
        }
        OnUi(() => { Program.Manager.ShowForm(name); return 0; });
        OnUi(() => 0);
    }

    public Form Form(FormName name)
    {
        return forms[name];
    }

    public Control Control(FormName form, string name)
    {
        return OnUi(() => forms[form].Controls.Find(name, true)[0]);
    }

    public string Text(FormName form, string name)
    {
        return OnUi(() => Control(form, name).Text);
    }

    public string[] Items(FormName form, string name)
    {
        return OnUi(() => ((ListBox)Control(form, name)).Items.Cast<object>().Select(o => o.ToString()).ToArray());
    }

    // A click as the mouse gives it (a check box toggles).
    public void Click(FormName form, string name)
    {
        OnUi(() => { Call(Control(form, name), "OnClick"); return 0; });
    }

    public void Press(FormName form, string name)
    {
        OnUi(() => { ((Button)Control(form, name)).PerformClick(); return 0; });
    }

    public string NewMessage(Action act, int milliseconds = 10000)
    {
        int count;
        lock (Messages) count = Messages.Count;
        act();
        Assert.True(WaitFor(() => { lock (Messages) return Messages.Count > count; }, milliseconds), "no message box");
        // Messages[count] is the first message added after act, even if several arrived.
        lock (Messages) return Messages[count];
    }

    // Runs act and waits until the stand-in prints what is expected.
    public void DeviceSays(string expected, Action act = null, int milliseconds = 10000)
    {
        // Only output printed after this point counts, so an earlier line with the same text
        // cannot end the wait.
        int from = DeviceLog().Length;
        act?.Invoke();
        string said = "";
        for (int waited = 0; waited < milliseconds && !said.Contains(expected); waited += 100, Thread.Sleep(100))
        {
            said = DeviceLog().Substring(from);
        }
        Assert.True(said.Contains(expected), "expected '" + expected + "', the handheld printed: " + said);
    }

    private string DeviceLog()
    {
        lock (console) return deviceLog.ToString();
    }

    public void Dispose()
    {
        OnUi(() => { Application.ExitThread(); return 0; });
        Program.Controller.Dispose();
        Device.Stop();
    }
}

/// <summary>
/// Every test class marked [Collection("app")] shares this one AppFixture, and xUnit does not run
/// the tests of one collection in parallel.
/// </summary>
[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
