using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ixrerio;
using Microsoft.DirectX.Direct3D;
using Xunit;

// The program reads testi and data/ from its working folder, which is one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ixrerio.Tests
{
    /// <summary>
    /// Runs each test in a fresh copy of the program's output folder (testi and data/), the folder
    /// that the program starts from.
    /// </summary>
    public abstract class InShowFolder : IDisposable
    {
        private readonly string m_oldFolder = Environment.CurrentDirectory;
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "ixrerio-" + Guid.NewGuid());

        protected InShowFolder()
        {
            string from = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            foreach (string f in Directory.GetFiles(Path.Combine(from, "data")))
                File.Copy(f, Path.Combine(folder, "data", Path.GetFileName(f)));
            File.Copy(Path.Combine(from, "testi"), Path.Combine(folder, "testi"));
            Environment.CurrentDirectory = folder;
        }

        public virtual void Dispose()
        {
            Environment.CurrentDirectory = m_oldFolder;
            Directory.Delete(folder, true);
        }

        internal static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        internal static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);
        }

        /// <summary>Calls a protected handler such as OnKeyDown or OnMouseDown, as the window does.</summary>
        internal static void Raise(Control c, string handler, EventArgs e)
        {
            c.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        internal static Device NewDevice()
        {
            PresentParameters p = new PresentParameters();
            p.BackBufferWidth = 800;
            p.BackBufferHeight = 600;
            return new Device(0, DeviceType.Hardware, null, CreateFlags.SoftwareVertexProcessing, p);
        }

        /// <summary>What Main does before its loop, and the loop's first frame.</summary>
        internal static FDemoEngine StartEngine()
        {
            FDemoEngine engine = new FDemoEngine(800, 600, 60, Format.X8R8G8B8, false);
            Assert.True(engine.InitializeGraphics());
            engine.Render();
            return engine;
        }

        internal static void Key(Control c, Keys key)
        {
            Raise(c, "OnKeyDown", new KeyEventArgs(key));
        }

        internal static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(condition());
        }

        /// <summary>Closes the editor's window as its user does, and waits for edit mode to end.</summary>
        internal static void CloseEditor(FEffector effector)
        {
            Get<Form>(effector, "editorForm").Close();
            WaitFor(() => !effector.editing());
        }
    }
}
