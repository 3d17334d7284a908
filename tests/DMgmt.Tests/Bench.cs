using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BatteryStatus;

namespace DMgmt.Tests
{
    // Drives Form2 as its user does: a device state file, power timeouts in a registry folder, and files served on 127.0.0.1.
    static class Bench
    {
        /// <summary>
        /// A fresh name for each run, so runs in parallel or after a crash never read each other's
        /// readings.
        /// </summary>
        public static readonly string StatePath = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid() + ".txt");
        public static readonly FileServer Server = new FileServer();

        static string _Downloaded = null;

        // Before Mono's registry is first read: BattPowerOff 0 (no timeout), ExtPowerOff 300, ScreenPowerOff 60 seconds.
        static Bench()
        {
            // A static constructor runs before the first use of Bench. Every test calls WriteState
            // before Run, so both variables are set before any Form2 reads the registry or the
            // state file.
            string registry = Path.Combine(Path.GetTempPath(), "registry-" + Guid.NewGuid());
            string power = Path.Combine(registry, "LocalMachine/system/currentcontrolset/control/power");
            Directory.CreateDirectory(power);
            File.WriteAllText(Path.Combine(power, "values.xml"),
                "<values><value name=\"BattPowerOff\" type=\"int\">0</value><value name=\"ExtPowerOff\" type=\"int\">300</value>" +
                "<value name=\"ScreenPowerOff\" type=\"int\">60</value></values>");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Environment.SetEnvironmentVariable("DEVICE_STATE", StatePath);
        }

        public static void WriteState(params string[] lines)
        {
            File.WriteAllLines(StatePath, lines);
        }

        // Runs body on a UI thread of its own, as Program runs Form2, with what the stand-ins print in output.
        public static void Run(Action<Form2, StringWriter> body)
        {
            Exception error = null;
            // The form lives and dies on this thread, so its timers and BeginInvoke calls run only
            // while this thread pumps messages.
            Thread ui = new Thread(() =>
            {
                StringWriter output = new StringWriter();
                // Console.SetOut is process-wide, so output also collects lines from any other
                // thread that writes to the console.
                Console.SetOut(output);
                try
                {
                    using (Form2 form = new Form2())
                    {
                        form.Show();
                        body(form, output);
                    }
                }
                catch (Exception e)
                {
                    // A failed assert on the UI thread would not fail the test, so it is kept and
                    // rethrown here with its original stack.
                    error = e;
                }
            });
            // WinForms needs a single-threaded apartment for its common dialogs, such as the
            // report's SaveFileDialog.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            // The form is disposed by now, so its download no longer holds the file.
            if (_Downloaded != null)
                File.Delete(_Downloaded);
            _Downloaded = null;
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static T Field<T>(Form2 form, string name)
        {
            // GetField gives null for a name Form2 lacks, and this then throws
            // NullReferenceException.
            return (T)typeof(Form2).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static string Shown(Form2 form, string label)
        {
            return Field<Label>(form, label).Text;
        }

        // Fires a timer's Tick where the form would wait minutes for it.
        public static void Tick(Form2 form, string timer)
        {
            // OnTick raises Tick at once on this thread, whether or not the timer is enabled.
            typeof(System.Windows.Forms.Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Field<System.Windows.Forms.Timer>(form, timer), new object[] { EventArgs.Empty });
        }

        // Handles the form's messages and timers until condition holds or milliseconds pass.
        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // DoEvents lets the form's timers, BeginInvoke calls and download events run on this
            // thread while it waits.
            while (!condition() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Checked once more, so a condition that holds just at the deadline still counts.
            return condition();
        }

        public static void Pump(int milliseconds)
        {
            WaitFor(() => false, milliseconds);
        }

        // Types url on Test Config and clicks Start; the downloaded file is deleted after the test.
        public static void Start(Form2 form, string url)
        {
            _Downloaded = "/" + Path.GetFileName(url);
            Field<TextBox>(form, "txtDnldURL").Text = url;
            Field<Button>(form, "btnStart").PerformClick();
        }

        // The downloaded file, once all of the served file stands in it.
        public static bool Whole(string file)
        {
            // The file exists while it is still being written, so only a full length counts as
            // done.
            return File.Exists(file) && new FileInfo(file).Length == Server.Content.Length;
        }

        // Runs the benchmark through its data segment and both calls, then answers the save dialog with fileName and button.
        public static void RunToReport(Form2 form, string fileName, string button)
        {
            Start(form, Server.Url("report"));
            // Each pause gives the current segment 1.5 s of readings.
            Pump(1500);
            Tick(form, "dnldTimer");
            Pump(1500);
            Tick(form, "PhonecallTimer");
            Pump(1500);
            // A folder that no longer exists would keep the dialog from opening where expected.
            Field<SaveFileDialog>(form, "ReportSaveDialog").InitialDirectory = Path.GetTempPath();  // Mono's remembered folder may be gone
            // The save dialog is modal and opens inside the second PhonecallTimer tick, so Tick
            // does not return until it closes. This timer fires every 300 ms inside the dialog's
            // own message loop and plays the user.
            System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
            user.Interval = 300;
            user.Tick += delegate { Answer(fileName, button); };
            user.Enabled = true;
            Tick(form, "PhonecallTimer");
            user.Dispose();
        }

        // As a user: OK to what the save dialog asks (to replace a file that exists), else types fileName into it and presses button.
        // Each press comes after this tick, which a prompt that the press opens would otherwise hold up.
        static void Answer(string fileName, string button)
        {
            // Modal is true only for forms shown with ShowDialog, here the save dialog and any
            // prompt it opens.
            List<Form> shown = Application.OpenForms.Cast<Form>().Where(open => open.Modal).ToList();
            Form asking = shown.FirstOrDefault(open => Find(open, "OK") != null);
            Form dialog = shown.FirstOrDefault(open => Find(open, button) != null);
            // The replace prompt is answered first; while it is open the dialog cannot take input.
            if (asking != null)
                asking.BeginInvoke((Action)Find(asking, "OK").PerformClick);
            else if (dialog != null)
            {
                // The file name box is the dialog's only editable combo box. Single throws if
                // there is none or more than one.
                dialog.Controls.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                dialog.BeginInvoke((Action)Find(dialog, button).PerformClick);
            }
        }

        static Button Find(Form dialog, string button)
        {
            // "&" marks a mnemonic in a button's text, such as "&Save".
            return dialog.Controls.OfType<Button>().FirstOrDefault(shown => shown.Text.Replace("&", "") == button);
        }
    }

    // Serves one file of random bytes on 127.0.0.1 under any name; a name starting with "slow" trickles it out over a minute.
    sealed class FileServer
    {
        readonly HttpListener _Listener = new HttpListener();
        readonly string _Prefix;
        public readonly byte[] Content = new byte[100000];
        public readonly List<string> Requests = new List<string>();
        public volatile bool Aborted = false;

        public FileServer()
        {
            new Random().NextBytes(Content);
            // Port 0 makes the system pick a free port. It is released at once, so HttpListener
            // can bind to it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            _Prefix = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            _Listener.Prefixes.Add(_Prefix);
            _Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url(string name)
        {
            // A new name for each URL keeps downloaded files and Requests apart between tests.
            return _Prefix + name + "-" + Guid.NewGuid().ToString("N") + ".bin";
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context = _Listener.GetContext();
                // Each request goes to the thread pool, so a slow one never holds up the next
                // GetContext.
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            // Requests is also read from the test thread in Served.
            lock (Requests)
                Requests.Add(path);
            bool slow = path.StartsWith("/slow");
            try
            {
                context.Response.ContentLength64 = Content.Length;
                // A slow name sends 100 chunks of 1000 bytes with 600 ms between them, about 60 s
                // in all. Any other name sends all 100000 bytes in one write.
                for (int sent = 0; sent < Content.Length; sent += 1000)
                {
                    context.Response.OutputStream.Write(Content, sent, slow ? 1000 : Content.Length);
                    if (!slow)
                        break;
                    Thread.Sleep(600);
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // Writing fails once the client drops the connection. The abort test waits for
                // this.
                Aborted = true;
            }
        }

        public bool Served(string url)
        {
            lock (Requests)
                return Requests.Contains(new Uri(url).AbsolutePath);
        }
    }
}
