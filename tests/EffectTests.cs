/*
 * Loads every effect through FEffector.init on the test device, sets the clock with update,
 * renders one effect and checks what reached the device or the effect's shader parameters. The
 * checks cover transforms, values by name, technique, draw count and the bound vertex buffer.
 * Index 0 of m_effects is the camera, followed by the baller, shader object, wierus, spikes and
 * flo. KeyframeTests builds a camera effect directly, without a device, and checks how update
 * picks, blends or holds keyframe values.
 */
using System;
using System.IO;
using ixrerio;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace ixrerio.Tests
{
    /// <summary>Each effect as FEffector joins them: init, update and render on a stand-in device.</summary>
    public class EffectTests : InShowFolder
    {
        private readonly Device m_device = NewDevice();
        private readonly FEffector m_effector = new FEffector();
        private FEffect[] m_effects;

        private void Load(float time)
        {
            m_effector.init(m_device);
            m_effects = Get<FEffect[]>(m_effector, "m_effects");
            // init comes first because the effects that update moves exist only after it.
            m_effector.update(time);
        }

        private static Matrix WorldViewProjection(Device d)
        {
            // With row vectors, the product runs world, view, projection, the order in which a
            // vertex passes through them.
            return d.Transform.World * d.Transform.View * d.Transform.Projection;
        }

        private static float Fov(float value)
        {
            // Maps a slider value to radians: 90 gives 0.5625 π, about 101 degrees.
            return (float)(value / 160.0 * Math.PI);
        }

        [Fact]
        public void The_camera_turns_its_keyframes_into_the_view_and_projection()
        {
            Load(5f);   // halfway between position.x 20 at 0 s and -20 at 10 s
            m_effects[0].render(m_device);

            // position.x 20 at 0 s and -20 at 10 s meet at 0 at 5 s, giving an eye at (0, -70, 0).
            Assert.Equal(Matrix.LookAtLH(new Vector3(0, -70, 0), new Vector3(0, 0, 0), new Vector3(0, 1, 0)), m_device.Transform.View);
            Assert.Equal(Matrix.PerspectiveFovLH(Fov(90), 1, 1, 1000), m_device.GetTransform(TransformType.Projection));
            // GetTransform on this device also gives Identity for a transform never set, so this
            // holds whether or not the camera sets World.
            Assert.Equal(Matrix.Identity, m_device.Transform.World);
        }

        [Fact]
        public void The_baller_hands_its_positions_and_matrices_to_its_effects_and_draws_ground_and_ball()
        {
            Load(0f);
            m_effects[1].render(m_device);

            Effect ground = Get<Effect>(m_effects[1], "m_geffect"), ball = Get<Effect>(m_effects[1], "m_effect");
            Matrix view = Matrix.LookAtLH(new Vector3(10, 100, 10), new Vector3(0, 0, 10), new Vector3(0, 0, 1));
            // Matrices compare field by field, so the effect must compute exactly this product;
            // the ground's matrix has no world part.
            Assert.Equal(view * Matrix.PerspectiveFovLH(Fov(90), 1, 1, 1000), (Matrix)ground.values["WorldViewProj"]);
            Assert.Equal(new float[] { 0, 0, 10 }, (float[])ground.values["ballPos"]);
            Assert.Equal("tec0", ground.Technique);
            Assert.Equal("HemisphereDiffuseSpecular", ball.Technique);
            Assert.Equal(new float[] { 10, 100, 10 }, (float[])ball.values["CameraPos"]);
            // One draw each for the ground and the ball.
            Assert.Equal(2, m_device.draws);
        }

        [Fact]
        public void The_shader_object_draws_its_mesh_with_the_device_matrices()
        {
            Load(0f);
            // The camera renders first so that the device holds the view and projection that the
            // shader object reads.
            m_effects[0].render(m_device);
            m_effects[2].render(m_device);

            Effect effect = Get<Effect>(m_effects[2], "m_effect");
            Assert.Equal(WorldViewProjection(m_device), (Matrix)effect.values["worldViewProjection"]);
            Assert.Equal(new float[] { 0, 0, 0 }, (float[])effect.values["pos"]);
            Assert.Equal(1, m_device.draws);
        }

        [Fact]
        public void Wierus_fills_its_vertex_buffer_and_draws_it()
        {
            Load(0f);
            m_effects[3].render(m_device);

            VertexBuffer vb = m_device.streamSource;
            // Locking 550 vertices copies them out of the buffer, and Unlock writes the same
            // values back.
            CustomVertex.PositionColored[] verts = (CustomVertex.PositionColored[])vb.Lock(0, typeof(CustomVertex.PositionColored), LockFlags.None, 550);
            vb.Unlock();
            Assert.All(verts, v => Assert.InRange(Math.Max(Math.Abs(v.X), Math.Max(Math.Abs(v.Y), Math.Abs(v.Z))), 0f, 7.5f));
            // At least one vertex has a position off x = 0 and a colour, so the buffer was filled.
            Assert.Contains(verts, v => v.X != 0 && v.Color != 0);
            Assert.Equal(1, m_device.draws);
        }

        [Fact]
        public void The_spikes_switch_technique_below_spherify_minus_half()
        {
            Load(0f);
            m_effects[4].render(m_device);
            Effect effect = Get<Effect>(m_effects[4], "m_effect");
            Matrix scaled = Matrix.Identity;
            // Scale replaces the matrix, giving a uniform 0.35 scale.
            scaled.Scale(0.35f, 0.35f, 0.35f);
            Assert.Equal("minifix", effect.Technique);
            Assert.Equal(scaled, (Matrix)effect.values["World"]);
            Assert.Equal(Matrix.LookAtLH(new Vector3(0, 0, 0), new Vector3(10, 100, 10), new Vector3(0, 0, 1)), (Matrix)effect.values["View"]);

            m_effects[4].m_frames[0].m_params[11].m_value = -1;   // spherify
            // The changed keyframe counts only after update makes it the live value.
            m_effector.update(0f);
            m_effects[4].render(m_device);
            Assert.Equal("PASKA", effect.Technique);
            Assert.Equal(Matrix.Identity, (Matrix)effect.values["World"]);
            Assert.Equal(-1f, (float)effect.values["spherify"]);
            // Two renders, one draw each.
            Assert.Equal(2, m_device.draws);
        }

        [Fact]
        public void The_flo_object_hands_its_keyframed_position_to_its_effect()
        {
            Load(0f);
            // 1500 / 1000 = 1.5, expected back as pos.y.
            m_effects[5].m_frames[0].m_params[2].m_value = 1500;   // flo.pos.y, stored times 1000
            m_effector.update(0f);
            m_effects[5].render(m_device);

            Assert.Equal(new float[] { 0, 1.5f, 0 }, (float[])Get<Effect>(m_effects[5], "m_effect").values["pos"]);
            Assert.Equal(1, m_device.draws);
        }

        [Fact]
        public void A_disabled_effect_draws_nothing()
        {
            Load(0f);
            // Parameter 0 is the toggle that enabled() reports, as KeyframeTests shows.
            m_effects[3].m_frames[0].m_params[0].m_toggle = false;
            m_effector.update(0f);
            m_effector.render(m_device);

            Assert.False(m_effects[3].enabled());
            // Wierus is the effect whose vertex buffer the earlier test finds bound, so with it
            // disabled none is bound.
            Assert.Null(m_device.streamSource);
            // The baller's 2, plus 1 each for the shader object, spikes and flo, as the tests
            // above count them; wierus adds none.
            Assert.Equal(5, m_device.draws);
        }

        [Theory]
        [InlineData("data/paska.x")]        // the baller's mesh
        [InlineData("data/solu.fx")]        // the baller's shaders and textures
        [InlineData("data/melupallo.x")]    // the shader object
        [InlineData("data/testipallo.x")]   // the spikes
        [InlineData("data/flo1.x")]         // the flo object
        public void A_missing_file_fails_init(string file)
        {
            File.Delete(file);
            // init is expected to fail once any one of these files is gone.
            Assert.Throws<DirectXException>(() => m_effector.init(m_device));
        }
    }

    /// <summary>FEffect.setTime: the rules by which an effect takes its values at the clock's time.</summary>
    public class KeyframeTests
    {
        private readonly FEffect m_camera = new FEffect_camera();

        public KeyframeTests()
        {
            // Frames at 2 s (enabled, position.x 20) and 10 s (disabled, position.x -20).
            m_camera.m_frames[0].m_time = 2;
            m_camera.m_frames[0].m_params[0].m_toggle = true;
            // Frame 0 still reads 20 below after frame 1's value changes, so addFrame copies the
            // parameters rather than sharing them.
            m_camera.addFrame(10, m_camera.m_frames[0].m_params);
            m_camera.m_frames[1].m_params[0].m_toggle = false;
            m_camera.m_frames[1].m_params[1].m_value = -20;
        }

        [Fact]
        public void An_exact_frame_is_copied_and_sliders_blend_while_toggles_hold()
        {
            m_camera.update(2);
            Assert.True(m_camera.enabled());
            Assert.Equal(20, m_camera.getValue(1));

            // (4 - 2) / (10 - 2) = 0.25, and 20 + 0.25 × (-40) = 10; the toggle keeps the earlier
            // frame's true.
            m_camera.update(4);   // a quarter of the way from 2 s to 10 s
            Assert.True(m_camera.enabled());
            Assert.Equal(10, m_camera.getValue(1));
        }

        [Fact]
        public void Strings_hold_the_earlier_frame()
        {
            FEffect shader = new ixrerio.effects.FEffect_shaderObject();
            shader.addFrame(10, shader.m_frames[0].m_params);
            shader.m_frames[1].m_params[1].m_string = "data/other.x";
            // At 9.9 s the string is still frame 0's; only at exactly 10 s does frame 1's take
            // over.
            shader.update(9.9f);
            Assert.Equal("data/melupallo.x", shader.getString(1));
            shader.update(10);
            Assert.Equal("data/other.x", shader.getString(1));
        }

        [Fact]
        public void The_effect_is_hidden_before_its_first_frame_and_the_last_frame_is_held()
        {
            m_camera.update(5);
            // Going back to 1 s, before the first frame at 2 s, hides the effect even though it
            // was shown at 5 s.
            m_camera.update(1);
            Assert.False(m_camera.enabled());

            // Past the last frame its values are held, toggle included, so the effect is disabled
            // and reads -20.
            m_camera.update(100);
            Assert.False(m_camera.enabled());
            Assert.Equal(-20, m_camera.getValue(1));
            m_camera.m_frames[1].m_params[0].m_toggle = true;
            m_camera.update(100);
            Assert.True(m_camera.enabled());

            m_camera.m_frames.Clear();   // no keyframes yet
            // With no frames, update does not fail and the effect stays hidden.
            m_camera.update(5);
            Assert.False(m_camera.enabled());
        }
    }
}
