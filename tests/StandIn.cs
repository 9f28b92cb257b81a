using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share one display and the static serial port of Communication.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorriLix.Tests
{
    /// <summary>
    /// Starts the controller stand-in from stubs/ for a test class and connects Form1.Comm to it.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;
        private readonly List<string> lines = new List<string>();
        private readonly ManualResetEvent started = new ManualResetEvent(false);
        public readonly string Port;

        public StandIn()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "controller.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            ProcessStartInfo info = new ProcessStartInfo("python3", "-u \"" + Path.Combine(dir, "stubs", "controller.py") + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { lock (lines) lines.Add(e.Data); started.Set(); };
            process.BeginOutputReadLine();
            Assert.True(started.WaitOne(10000), "the controller stand-in did not start");
            Port = Log[0];
            Form1.Comm.comname = Port;
            Form1.Comm.ReopenPort();
        }

        /// <summary>
        /// The stand-in's output: the port first, then a line for each command it executed.
        /// </summary>
        public string[] Log
        {
            get { lock (lines) return lines.ToArray(); }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// A test that opens windows; they are closed after it, tool windows before the main window.
    /// </summary>
    public abstract class WindowTest : IDisposable
    {
        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                f.Close();
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Drives windows on the test's thread: pumps its messages, and closes the message boxes the
    /// program shows, keeping their texts.
    /// </summary>
    public static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        private static readonly List<Action> pending = new List<Action>();

        private static void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
            }
            foreach (Action a in pending.ToArray())
            {
                pending.Remove(a);
                a();
            }
        }

        /// <summary>
        /// Opens the main window as the program does, on the stand-in's line.
        /// </summary>
        public static Form1 Main(StandIn controller)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Messages.Clear();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
            Form1 main = new Form1(controller.Port);
            main.FormClosed += (s, e) => timer.Dispose();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// Opens a tool window from a menu item of the main window and returns it.
        /// </summary>
        public static T Open<T>(Form1 main, ToolStripMenuItem item) where T : Form
        {
            item.PerformClick();
            Application.DoEvents();
            return main.OwnedForms.OfType<T>().Single();
        }

        /// <summary>
        /// Runs an action on the first window of type T once it is open, as a user would.
        /// </summary>
        public static void WhenOpen<T>(Action<T> action) where T : Form
        {
            Action a = null;
            a = () =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (f == null || !f.Visible)
                    pending.Add(a);
                else
                    action(f);
            };
            pending.Add(a);
        }

        /// <summary>
        /// Pumps messages until the condition holds, failing after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int timeoutMs = 8000)
        {
            Stopwatch w = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(w.ElapsedMilliseconds < timeoutMs, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Reads a descriptor's text back from the controller.
        /// </summary>
        public static string Descriptor(byte d)
        {
            byte[] reply = Form1.Comm.ExecuteCommand((byte)Communication.Command.GetDescriptor, 0, d, false);
            return Encoding.ASCII.GetString(reply, 2, reply.Length - 2);
        }

        /// <summary>
        /// Reads controller cells as the raw 32-bit words the windows use for bit fields.
        /// </summary>
        public static uint[] ReadWords(params short[] ids)
        {
            float[] v = Form1.Comm.ReadVars(ids);
            uint[] words = new uint[v.Length];
            Buffer.BlockCopy(v, 0, words, 0, 4 * v.Length);
            return words;
        }
    }
}
