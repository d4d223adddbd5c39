/*
 * Builds the 800 by 600 engine window and gives up with a message box if Direct3D setup fails.
 * Otherwise it alternates one rendered frame with a pass of window messages until the window
 * closes or the engine sets exit.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace ixrerio
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            using (FDemoEngine engine = new FDemoEngine(800, 600, 60, Format.X8R8G8B8, false))
            {
                if (!engine.InitializeGraphics())
                {
                    MessageBox.Show("Could not initialize Direct3D.");
                    return;
                }
                engine.Show();
                while (engine.Created && !engine.exit)
                {
                    engine.Render();
                    Application.DoEvents();
                }
            }
        }
    }
}
