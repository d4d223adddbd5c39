/*
 * Runs the demo in a window or full screen: it creates a Direct3D device, starts a music track
 * through FMOD, and on each Render call advances demo time from the wall clock, draws the scene
 * and presents it. Time is kept in step with the music channel and with the FEffector's editor, so
 * pausing and seeking move both together. Each frame picks fog and clear colour from the current
 * time, renders the scene into a 1024-square target, copies it down through five ever smaller
 * targets, and blends all six onto the screen. Once time reaches 175 seconds the demo ends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Threading;
using System.Windows.Forms;

using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace ixrerio
{
    class FDemoEngine : Form
    {
        private FMOD.System     mFmodSystem;
        private FMOD.Sound      mFmodSound;
        private FMOD.Channel    mFmodChannel;

        private Device          device;
        private Format          mFormat;
        private int             mHz;
        private int             mScreenX;
        private int             mScreenY;
        private bool            mFullScreen;


        /// <summary>
        /// A Wierus is created with every device and told when that device is lost, and it is
        /// dropped after that.
        /// </summary>
        private Wierus          mWie;

        /// <summary>
        /// Allocated on the first E press, with one float per millisecond of the track.
        /// </summary>
        private float[]         m_musicData;
        /// <summary>
        /// User pause, toggled by P and forced on when the editor opens.
        /// </summary>
        private bool            m_paused;

        private VertexBuffer    quadvb;
        private FEffector effector;

        /// <summary>
        /// Demo time in seconds. It drives the effector, the fog, the colour and the music
        /// position.
        /// </summary>
        private float time           = 0;
        /// <summary>
        /// Six render targets, from 1024 wide down to 32. Index 0 holds the scene, and each later
        /// index holds a half-size copy of the one before it.
        /// </summary>
        private Texture[]   m_backBuffer;

        public bool exit =false;

        /// <summary>
        /// This stays negative until the first frame, so the first frame gets a time step of zero.
        /// </summary>
        private float lastTime = -1f;
        private bool firstFrame = true;


        /// <summary>
        /// Only stores the mode and sizes; no device is made here, because InitializeGraphics does
        /// that.
        /// </summary>
        public FDemoEngine(int sizeX, int sizeY, int hz, Format format, bool fullscreen)
        {
            mFormat = format;
            mHz = hz;
            mScreenX = sizeX;
            mScreenY = sizeY;
            mFullScreen = fullscreen;

            ClientSize = new System.Drawing.Size(sizeX, sizeY);
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            Text = "F:ixrerio";
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) { exit = true; Application.Exit(); }
            if (e.KeyCode == Keys.P) { m_paused = !m_paused; }
            
            // E opens the editor only if it is not open already, and the demo is paused first so
            // time stands still while editing.
            if (e.KeyCode == Keys.E && !effector.editing())
            {
                m_paused = true;

                if (m_musicData == null)
                {
                    uint length = 0;
                    // The length is asked for in milliseconds, so a three-minute track gives
                    // 180000 entries.
                    mFmodSound.getLength(ref length, FMOD.TIMEUNIT.MS);
                    m_musicData = new float[length];
                }

                effector.edit();

                
            }


        }

        /// <summary>
        /// With device set to null, Render returns at once until InitializeGraphics builds a new
        /// device.
        /// </summary>
        private void onDeviceLost(Object sender, EventArgs e)
        {
            Device dev = (Device)sender;

            if (dev != null && mWie != null)
            {
                mWie.deviceLost(dev);
                mWie = null;
            }

            this.device = null;
        }




        /// <summary>
        /// The sound is released before the system that owns it is closed and released. Each step
        /// goes through ERRCHECK, which ends the process on failure.
        /// </summary>
        ~FDemoEngine()
        {
            FMOD.RESULT result;

            if (this.mFmodSound != null)
            {
                result = mFmodSound.release();
                this.ERRCHECK(result);
            }


            if (this.mFmodSystem != null)
            {
                result = mFmodSystem.close();
                ERRCHECK(result);

                result = mFmodSystem.release();
                ERRCHECK(result);
            }

         
        }



        /// <summary>
        /// Any FMOD result other than OK shows the error text and ends the process with exit code
        /// -1, so callers never go on with a failed result.
        /// </summary>
        private void ERRCHECK(FMOD.RESULT result)
        {
            if (result != FMOD.RESULT.OK)
            {
                MessageBox.Show("FMOD error! " + result + " - " + FMOD.Error.String(result));
                Environment.Exit(-1);
            }
        }


        /// <summary>
        /// Creates the FMOD system, compares its version with the one the bindings declare, opens
        /// it with one channel and starts the track at once, since playSound is called with paused
        /// set to false.
        /// </summary>
        private bool playMusic()
        {
            uint version = 0;

            FMOD.RESULT result = FMOD.Factory.System_Create(ref mFmodSystem);
            ERRCHECK(result);

            result = mFmodSystem.getVersion(ref version);
            ERRCHECK(result);

            if (version < (uint)FMOD.VERSION.number)
            {
                MessageBox.Show("Error!  You are using an old version of FMOD " + version.ToString("X") + ".  This program requires " + FMOD.VERSION.number.ToString("X") + ".");
                Application.Exit();
            }

            result = mFmodSystem.init(1, FMOD.INITFLAG.NORMAL, IntPtr.Zero);
            ERRCHECK(result);

            // stereomix2.ogg is tried first and stereomix.ogg is the fallback; if both fail,
            // ERRCHECK ends the process.
            result = mFmodSystem.createSound("data/stereomix2.ogg", FMOD.MODE.LOOP_OFF | FMOD.MODE._3D | FMOD.MODE.SOFTWARE, ref mFmodSound);
            if (result != FMOD.RESULT.OK)
            {
                result = mFmodSystem.createSound("data/stereomix.ogg", FMOD.MODE.LOOP_OFF | FMOD.MODE._3D | FMOD.MODE.SOFTWARE, ref mFmodSound);
                if (result != FMOD.RESULT.OK)
                {
                    ERRCHECK(result);
                }
            }
            result = mFmodSystem.playSound(FMOD.CHANNELINDEX.FREE, mFmodSound, false, ref mFmodChannel);
            ERRCHECK(result);

            return true;
        }




        /// <summary>
        /// A reset device goes through the full setup again, which builds a new device, a new
        /// Wierus and new render targets.
        /// </summary>
        private void onDeviceReset(Object sender, EventArgs e)
        {
            InitializeGraphics();
        }


        private void GotFocus()
        {
            InitializeGraphics();
        }


        public bool InitializeGraphics()
        {
            int i;

            try
            {
                PresentParameters presentParams = new PresentParameters();

                presentParams.Windowed = !mFullScreen;



                // Refresh rate and back-buffer format are set only for full screen; in a window
                // they stay at their defaults.
                if (mFullScreen)
                {
                    presentParams.FullScreenRefreshRateInHz = mHz;
                    presentParams.BackBufferFormat = mFormat;
                }

                presentParams.BackBufferWidth = mScreenX;
                presentParams.BackBufferHeight = mScreenY;
                presentParams.SwapEffect = SwapEffect.Discard;

                presentParams.EnableAutoDepthStencil = true;
                presentParams.AutoDepthStencilFormat = Microsoft.DirectX.Direct3D.DepthFormat.D16;

                // Hardware device, with vertex processing done in software.
                device = new Device(0, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
                device.DeviceReset += new System.EventHandler(this.onDeviceReset);
                device.DeviceLost += new EventHandler(onDeviceLost);

                mWie = new Wierus();
                mWie.deviceReset(device);

                // The quad buffer is made once and kept across later calls.
                if (quadvb == null)
                {
                    quadvb = new VertexBuffer(typeof(CustomVertex.TransformedTextured), 4,
                        device, 0, CustomVertex.TransformedTextured.Format, Pool.Managed);
                }



                {
                    // Sizes run 1024, 512, 256, 128, 64 and 32, halving after each texture.
                    m_backBuffer = new Texture[6];

                    int resolution = 1024;

                    // The scene is drawn into the largest target, so its depth buffer is as large;
                    // the screen's own is only the screen's size.
                    device.DepthStencilSurface = device.CreateDepthStencilSurface(resolution, resolution,
                        DepthFormat.D16, MultiSampleType.None, 0, true);

                    for (i = 0; i < m_backBuffer.Length; i++)
                    {
                        // Default-pool render targets are created anew on every call. Each has one
                        // level and an alpha channel, which the final blend uses.
                        m_backBuffer[i] = new Texture(device,
                            resolution, resolution, 1,
                            Usage.RenderTarget,
                            Format.A8R8G8B8,
                            Pool.Default);
                        resolution /= 2;
                    }
                }

                // A reset comes back through here; the music already playing goes on.
                if (mFmodSystem == null)
                    playMusic();
            }
            catch (DirectXException)
            {
                // A DirectX failure leaves setup unfinished and reports false.
                return false;
            }

            return true;
        }



        /// <summary>
        /// The quad always spans the render target bound at the time of the call, whose size is
        /// read from its description, so the same code fills each target whatever its size. The
        /// texture's (fLeftU, fTopV) lands on the top-left corner and its (fRightU, fBottomV) on
        /// the bottom-right.
        /// </summary>
        private void DrawFullScreenQuad(float fLeftU, float fTopV,
                        float fRightU, float fBottomV, uint col)
        {
            // Draw a quad over the whole screen
            Surface surf = device.GetRenderTarget(0);
            SurfaceDescription desc = surf.Description;
            surf.Dispose();

            // Ensure that we're directly mapping texels to pixels by offset by 0.5
            // For more info see the doc page titled "Directly Mapping Texels to Pixels"
            float fWidth5 = desc.Width - 0.5f;
            // For a 512 target, the quad runs from -0.5 to 511.5 on each axis.
            float fHeight5 = desc.Height - 0.5f;

            // Draw the quad
            CustomVertex.TransformedTextured[] verts = (CustomVertex.TransformedTextured[])
                quadvb.Lock(0, typeof(CustomVertex.TransformedTextured), 0, 4);

            // Vertices go top-left, top-right, bottom-left, bottom-right, the order a two-triangle
            // strip needs to cover the rectangle.
            verts[0].X = -0.5f;
            verts[0].Y = -0.5f;
            verts[0].Z = 0.5f;
            verts[0].Rhw = 1.0f;
            verts[0].Tu = fLeftU;
            verts[0].Tv = fTopV;

            verts[1].X = fWidth5;
            verts[1].Y = -0.5f;
            verts[1].Z = 0.5f;
            verts[1].Rhw = 1.0f;
            verts[1].Tu = fRightU;
            verts[1].Tv = fTopV;

            verts[2].X = -0.5f;
            verts[2].Y = fHeight5;
            verts[2].Z = 0.5f;
            verts[2].Rhw = 1.0f;
            verts[2].Tu = fLeftU;
            verts[2].Tv = fBottomV;

            verts[3].X = fWidth5;
            verts[3].Y = fHeight5;
            verts[3].Z = 0.5f;
            verts[3].Rhw = 1.0f;
            verts[3].Tu = fRightU;
            verts[3].Tv = fBottomV;

            quadvb.Unlock();

            // With depth testing and writing off, the quad is neither hidden by the depth buffer
            // nor written into it; testing is turned back on afterwards.
            device.RenderState.ZBufferEnable = false;
            device.RenderState.ZBufferWriteEnable = false;
            device.VertexFormat = CustomVertex.TransformedTextured.Format;
            device.SetStreamSource(0, quadvb, 0);
            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
            device.RenderState.ZBufferEnable = true;
        }


        public void Render()
        {
            // Past the end time, the demo ends before any drawing is done.
            if (time >= 175)
            {
                exit = true;
                Application.Exit();
                return;
            }
            // With no device, either not set up yet or lost, no frame is drawn.
            if (device == null)
                return;

            // The effector is made on the first frame that has a device.
            if (effector == null)
            {
                effector = new FEffector();
                effector.init(device);
            }



            try
            {
                Surface saveSurf;


                int col;
                float deltaTime;

                
                {
                    DateTime now = System.DateTime.Now;
                    // At 12:34:56.789, t is 34·60000 + 56000 + 789 = 2096789 ms, or 2096.789 s;
                    // hours are ignored.
                    float t = now.Millisecond + (now.Second * 1000) + (now.Minute * 60 * 1000);
                    t /= 1000.0f;
                    deltaTime = t - lastTime;
                    // t wraps every hour, so a frame that crosses a full hour gains the hour back.
                    if (deltaTime < -1800) deltaTime += 3600;
                    if (lastTime < 0)
                    {
                        deltaTime = 0;
                    }
                    lastTime = t;
                }

                


                // paused reflects the FMOD channel, not the user pause held in m_paused; the code
                // below brings the two into line.
                bool paused = false;
                mFmodChannel.getPaused(ref paused);

                if (!m_paused)
                {
                    // When leaving a pause, if the editor has picked a time, both demo time and
                    // music jump to it before playback resumes.
                    if (paused)
                    {
                        if (effector.editor_timeSet())
                        {
                            time = effector.editor_getTime();
                            mFmodChannel.setPosition((uint)(time * 1000), FMOD.TIMEUNIT.MS);
                        }
                        mFmodChannel.setPaused(false);
                    }

                    // While editing, a time chosen in the editor seeks both time and music;
                    // otherwise the editor is shown the running time.
                    if (effector.editing())
                    {
                        if (effector.editor_timeSet())
                        {
                            time = effector.editor_getTime();
                            mFmodChannel.setPosition((uint)(time * 1000), FMOD.TIMEUNIT.MS);
                            
                        }
                        effector.editor_updateTime(time);
                    }
                    // Time advances only while the demo is not paused.
                    time += deltaTime;
                    
                    if (exit || time >= 175)
                    {
                        Application.Exit();
                    }
                }
                else
                {
                    // While paused, time stays fixed and the music channel is paused if it is
                    // still playing.
                    if( effector.editing() )
                    {
                        effector.editor_updateTime(time);
                    }


                    if (!paused)
                    {
                        mFmodChannel.setPaused(true);
                    }
                }

                effector.update(time);

                // The screen's surface is kept so it can be bound again after the off-screen
                // passes.
                saveSurf = device.GetRenderTarget(0);
                device.SetRenderTarget(0, m_backBuffer[0].GetSurfaceLevel(0));

                // The mask keeps only the red bits 0x70 and the blue bits 0xF0 of a random value.
                // The clear and fog colour therefore changes each frame among dark reds, blues and
                // purples, with green and alpha always zero.
                col = new Random().Next() & 0x7000f0;

                // Default fog range for the parts of the demo not handled below.
                device.RenderState.FogStart = 100.0f;
                device.RenderState.FogEnd = 300.0f;



                // These are the fade-in and fade-out. The branches are tried in order, so the
                // later ones only see times between 2 and 145 seconds.
                if (time >= 145f || time <= 2f)
                {
                    float ratio = 1.0f;

                    if (time >= 145)
                    {
                        // ratio falls from 25/35 ≈ 0.71 at 145 s to 0 at 170 s and stays at 0
                        // after that; the fog range shrinks with it.
                        ratio = (170.0f - time) / 35.0f;
                        if (ratio < 0) ratio = 0;

                        device.RenderState.FogStart = 100.0f * ratio;
                        device.RenderState.FogEnd = device.RenderState.FogEnd * ratio;

                        // The colour follows a sine of that ratio: about 0.78 at 145 s, 1 at 152.5
                        // s (where ratio is 0.5) and 0 from 170 s on.
                        ratio = (float)Math.Sin(ratio * Math.PI);
                        if (ratio < 0f) ratio = 0f;
                        if (ratio > 1f) ratio = 1f;
                    }
                    else
                    {
                        // Over the first 2 seconds the fog opens out and the colour rises from
                        // black. At 1 s the range is 50 to 210 and the colour is at half strength.
                        ratio = (time / 2.0f);
                        device.RenderState.FogStart = 100.0f * ratio;
                        device.RenderState.FogEnd = 120.0f + 180.0f * ratio;
                    }

                    // The colour is split into channels, each channel is scaled, and the result is
                    // packed back with alpha still zero.
                    int colr = (col >> 16) & 0xff;
                    int colg = (col >> 8) & 0xff;
                    int colb = (col >> 0) & 0xff;

                    colr = (int)(colr * ratio);
                    colg = (int)(colg * ratio);
                    colb = (int)(colb * ratio);

                    col = (colr << 16) + (colg << 8) + colb;


                }

                else if (time >= 52 && time <= 62)
                {
                    // Between 52 and 62 s the fog range grows from nothing back to 100–300; at 57
                    // s it is 50–150.
                    float ratio = (time - 52) / 10.0f;
                    device.RenderState.FogEnd = 300 * ratio;
                    device.RenderState.FogStart = 100 * ratio;
                }
                else if (time >= 115)
                {
                    // From 115 to 145 s the colour is black and fog starts at the eye. Fog end
                    // rises to 150 by 125 s and then stays at half of 300, which is also 150, so
                    // there is no jump.
                    device.RenderState.FogStart = 0.0f;
                    col = 0;

                    if (time <= 125)
                    {
                        float ratio = (time - 115) / 20.0f;
                        device.RenderState.FogEnd *= ratio;
                    }
                    else
                    {
                        device.RenderState.FogEnd *= 0.5f;
                    }
                }





                // Both clears use the chosen colour, and the depth buffer is reset to 1.
                device.Clear(ClearFlags.ZBuffer, col, 1.0f, 0);
                device.Clear(ClearFlags.Target, col, 1.0f, 0);

                // The fog colour matches the clear colour, so distant geometry fades into the
                // background.
                device.RenderState.FogEnable = true;
                device.SetRenderState(RenderStates.FogColor, col);
                device.RenderState.FogTableMode = Microsoft.DirectX.Direct3D.FogMode.Linear;
                device.RenderState.RangeFogEnable = true;

                // The scene is drawn into the 1024 target bound above.
                device.BeginScene();
                effector.render(device);
                device.EndScene();

                // Each pass samples the previous target and fills the next, smaller one. Blending
                // is off, so each copy replaces what was there.
                for (int i = 1; i < m_backBuffer.Length; i++)
                {
                    device.SetRenderTarget(0, m_backBuffer[i].GetSurfaceLevel(0));
                    device.BeginScene();
                    device.SetTexture(0, m_backBuffer[i - 1]);
                    device.RenderState.AlphaBlendEnable = false;
                    DrawFullScreenQuad(0, 0, 1, 1, 0xFFFFFFFF);
                    device.EndScene();
                }

                device.SetRenderTarget(0, saveSurf);

                // The screen is cleared only on the very first frame; later frames draw over
                // whatever the screen target holds.
                if (firstFrame == true)
                {
                    device.Clear(ClearFlags.Target, 0, 1.0f, 0);
                    firstFrame = false;
                }

                // This blend state mixes each source by its own alpha over what is already on the
                // screen.
                device.BeginScene();
                device.RenderState.AlphaTestEnable = false;
                device.RenderState.AlphaBlendEnable = true;
                device.RenderState.AlphaSourceBlend = Blend.SourceAlpha;
                device.RenderState.AlphaDestinationBlend = Blend.InvSourceAlpha;
                device.RenderState.AlphaBlendOperation = BlendOperation.Add;
                device.RenderState.BlendFactorColor = 0;
                device.RenderState.BlendOperation = BlendOperation.Add;
                device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
                device.RenderState.SourceBlend = Blend.SourceAlpha;

                // Point filtering keeps each small target's texels as hard blocks when stretched
                // to screen size.
                device.SamplerState[0].MinFilter = TextureFilter.Point;
                device.SamplerState[0].MagFilter = TextureFilter.Point;

                // All six targets are blended on in order from largest to smallest, each stretched
                // across the whole screen. Cleared areas have alpha zero, because the clear colour
                // never sets the top byte, so they leave the screen unchanged.
                for (int i = 0; i < m_backBuffer.Length; i++)
                {
                    device.SetTexture(0, m_backBuffer[i]);
                    
                    DrawFullScreenQuad(0, 0, 1, 1, 0xFFFFFFFF);
                }

                device.RenderState.AlphaBlendEnable = false;
                device.EndScene();

                
                device.Present();



            }
            catch (DirectXException e)
            {
                // Any DirectX failure while drawing ends the demo.
                exit = true;
                Application.Exit();
            }
        }



    }
}
