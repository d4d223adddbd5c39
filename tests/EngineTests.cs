using System.IO;
using System.Windows.Forms;
using ixrerio;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace ixrerio.Tests
{
    /// <summary>The show as Main runs it: InitializeGraphics, then Render once a frame.</summary>
    public class EngineTests : InShowFolder
    {
        [Fact]
        public void A_frame_loads_testi_draws_the_enabled_effects_and_plays_the_music()
        {
            FDemoEngine engine = StartEngine();
            Device device = Get<Device>(engine, "device");
            FEffect[] effects = Get<FEffect[]>(Get<FEffector>(engine, "effector"), "m_effects");

            Assert.Equal(2, effects[0].m_frames.Count);
            Assert.Equal(10f, effects[0].m_frames[1].m_time);
            Assert.All(effects, e => Assert.True(e.enabled()));
            // Six effect draws (the baller draws two meshes, the camera none), then five quads
            // down the chain of targets and six blended back onto the screen.
            Assert.Equal(6 + 5 + 6, device.draws);
            // The scene's depth buffer is as large as the 1024 target that it is drawn into.
            Assert.Equal(1024, device.DepthStencilSurface.Description.Width);
            Assert.Equal(1, device.presents);
            Assert.False(Get<FMOD.Channel>(engine, "mFmodChannel").paused);
            Assert.False(engine.exit);
        }

        [Fact]
        public void P_pauses_the_clock_and_the_channel_and_a_second_P_resumes_both()
        {
            FDemoEngine engine = StartEngine();
            FMOD.Channel channel = Get<FMOD.Channel>(engine, "mFmodChannel");

            Key(engine, Keys.P);
            engine.Render();
            float pausedAt = Get<float>(engine, "time");
            System.Threading.Thread.Sleep(30);
            engine.Render();
            Assert.True(channel.paused);
            Assert.Equal(pausedAt, Get<float>(engine, "time"));

            Key(engine, Keys.P);
            System.Threading.Thread.Sleep(30);
            engine.Render();
            Assert.False(channel.paused);
            Assert.True(Get<float>(engine, "time") > pausedAt);
        }

        [Fact]
        public void A_frame_across_a_full_hour_advances_the_clock_by_a_small_step()
        {
            FDemoEngine engine = StartEngine();
            float before = Get<float>(engine, "time");
            // Render reads the wall clock's minute, second and millisecond, which wrap every hour: the
            // reading after a full hour is 3600 s less than the one 0.01 s before it.
            System.DateTime now = System.DateTime.Now;
            Set(engine, "lastTime", (now.Millisecond + now.Second * 1000 + now.Minute * 60000) / 1000f + 3600 - 0.01f);
            engine.Render();
            Assert.InRange(Get<float>(engine, "time") - before, 0f, 0.5f);
        }

        [Fact]
        public void Esc_quits()
        {
            FDemoEngine engine = StartEngine();
            Key(engine, Keys.Escape);
            Assert.True(engine.exit);
        }

        [Fact]
        public void A_clock_at_175_seconds_ends_the_show()
        {
            FDemoEngine engine = StartEngine();
            Set(engine, "time", 175f);
            engine.Render();
            Assert.True(engine.exit);
        }

        [Theory]
        [InlineData(1f, 50f, 210f, false)]         // fade-in
        [InlineData(57f, 50f, 150f, false)]        // fog growth
        [InlineData(120f, 0f, 75f, true)]          // dark fog rising
        [InlineData(135f, 0f, 150f, true)]         // dark fog held
        [InlineData(159.5f, 30f, 90f, false)]      // fade-out
        public void The_fog_and_colour_follow_the_timeline(float time, float fogStart, float fogEnd, bool black)
        {
            FDemoEngine engine = StartEngine();
            Key(engine, Keys.P);
            Set(engine, "time", time);
            Device device = Get<Device>(engine, "device");
            device.clears.Clear();
            engine.Render();

            Assert.Equal(fogStart, device.RenderState.FogStart, 3);
            Assert.Equal(fogEnd, device.RenderState.FogEnd, 3);
            // The scene's clear colour is the fog colour.
            Assert.Equal(ClearFlags.Target, device.clears[1].Key);
            Assert.Equal(device.RenderState.FogColor, device.clears[1].Value);
            if (black)
                Assert.Equal(0, device.RenderState.FogColor);
        }

        [Fact]
        public void The_music_length_sizes_the_editor_buffer_when_E_opens_the_editor()
        {
            FDemoEngine engine = StartEngine();
            Key(engine, Keys.E);
            FEffector effector = Get<FEffector>(engine, "effector");
            CloseEditor(effector);

            Assert.True(Get<bool>(engine, "m_paused"));
            Assert.Equal(175000, Get<float[]>(engine, "m_musicData").Length);
        }

        [Fact]
        public void Without_stereomix2_the_music_falls_back_to_stereomix()
        {
            File.Move("data/stereomix2.ogg", "data/stereomix.ogg");
            FDemoEngine engine = StartEngine();
            uint length = 0;
            Get<FMOD.Sound>(engine, "mFmodSound").getLength(ref length, FMOD.TIMEUNIT.MS);
            Assert.Equal(175000u, length);
            Assert.False(Get<FMOD.Channel>(engine, "mFmodChannel").paused);
        }
    }
}
