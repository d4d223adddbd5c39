/*
 * Drives the keyframe editor through its timeline. Each test raises the control's protected mouse
 * and key handlers at pixels computed from times, then checks the camera effect's frame times, the
 * timeline's selection and the value the effect reports. The constructor runs init, update and
 * edit in that order before fetching the timeline. The expected values assume that the camera
 * starts with frames at 0 s and 10 s, whose position.x is 20 and -20. They also assume that, while
 * editing, the preview follows the selected frame rather than the time given to update.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ixrerio;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace ixrerio.Tests
{
    /// <summary>The keyframe editor as E opens it, driven through the timeline's mouse and keys.</summary>
    public class EditorTests : InShowFolder
    {
        private readonly Device m_device = NewDevice();
        private readonly FEffector m_effector = new FEffector();
        private readonly FEffect[] m_effects;
        private SoundSynger.SoundSynger m_synger;

        public EditorTests()
        {
            m_effector.init(m_device);
            m_effects = Get<FEffect[]>(m_effector, "m_effects");
            m_effector.update(0);
            m_effector.edit();
            m_synger = Get<SoundSynger.SoundSynger>(m_effector, "m_syng");
        }

        private void CloseIfOpen()
        {
            if (m_effector.editing())
                CloseEditor(m_effector);
        }

        /// <summary>An editor left open would go on saving testi after the test's folder is gone.</summary>
        public override void Dispose()
        {
            CloseIfOpen();
            base.Dispose();
        }

        private int X(float time)
        {
            // Mirrors the timeline's own time-to-pixel mapping so that a press lands on the
            // marker: on 700 pixels, 10 s gives x 40.
            return (int)(time * m_synger.Width / 175f);
        }

        private void Mouse(string handler, float time, MouseButtons button = MouseButtons.Left)
        {
            // The click count is 2 only for the double-click handler; the y position and wheel
            // delta are not read by the timeline.
            Raise(m_synger, handler, new MouseEventArgs(button, handler == "OnMouseDoubleClick" ? 2 : 1, X(time), 10, 0));
        }

        private float[] Times()
        {
            return m_effects[0].m_frames.Select(f => f.m_time).ToArray();
        }

        /// <summary>The value that the camera shows for position.x, its parameter 1.</summary>
        private float Preview()
        {
            // 123 s is past both frames, yet the assertions expect 20 or -20 by selection, which
            // shows that the preview follows the selected frame.
            m_effector.update(123);
            return m_effects[0].getValue(1);
        }

        [Fact]
        public void Clicking_a_marker_selects_its_frame_for_the_panel_and_the_preview()
        {
            Assert.Equal(0, m_synger.getSelected());
            Assert.Equal(20, Preview());

            Mouse("OnMouseDown", 10);
            // With no move between press and release, the drag ends at the frame's own time and
            // only the selection changes.
            Mouse("OnMouseUp", 10);

            Assert.Equal(1, m_synger.getSelected());
            Assert.Equal(-20, Preview());
            // The panel now holds frame 1's controls, so its slider shows -20.
            HScrollBar slider = (HScrollBar)m_effects[0].m_frames[1].m_params[1].ctrl;
            Assert.Equal(-20, slider.Value);
        }

        [Fact]
        public void Changing_a_value_in_the_panel_moves_the_preview()
        {
            ((HScrollBar)m_effects[0].m_frames[0].m_params[1].ctrl).Value = 55;
            // The test waits for the slider value to reach m_value rather than reading it at once.
            WaitFor(() => m_effects[0].m_frames[0].m_params[1].m_value == 55);
            Assert.Equal(55, Preview());
        }

        [Fact]
        public void A_double_click_adds_a_frame_that_copies_the_one_before_it()
        {
            Mouse("OnMouseDoubleClick", 50);

            Assert.Equal(3, Times().Length);
            // 50 s sorts after 0 and 10, so the new frame takes index 2 and copies the frame at
            // 10, hence -20.
            Assert.Equal(50, Times()[2], 0);
            Assert.Equal(2, m_synger.getSelected());
            Assert.Equal(-20, Preview());
        }

        [Fact]
        public void Dragging_a_marker_moves_its_frame_and_keeps_it_selected()
        {
            Mouse("OnMouseDown", 10);
            Mouse("OnMouseMove", 100);
            // Frame 1 moves from 10 to 100. Then frame 0 is taken from 0 to 150 and re-inserted
            // behind 100 at index 1, still selected and still carrying 20.
            Mouse("OnMouseUp", 100);
            Mouse("OnMouseDown", 0);
            Mouse("OnMouseMove", 150);
            Mouse("OnMouseUp", 150);

            // The times are rounded because they pass through whole pixels.
            Assert.Equal(new float[] { 100, 150 }, Times().Select(t => (float)System.Math.Round(t)).ToArray());
            Assert.Equal(1, m_synger.getSelected());
            Assert.Equal(20, Preview());

            // Moved in front of the other, the frame is already the edited one when the move is told.
            int editedAtMove = -1;
            // += keeps the handlers already attached, and a multicast delegate calls them in the
            // order they were added, so this one runs last.
            m_synger.moveFrame += (n, t) => editedAtMove = Get<int>(m_effector, "m_selectedFrame");
            Mouse("OnMouseDown", 150);
            Mouse("OnMouseMove", 50);
            Mouse("OnMouseUp", 50);
            Assert.Equal(0, editedAtMove);
        }

        [Fact]
        public void Delete_removes_the_selected_frame_but_never_the_last()
        {
            Mouse("OnMouseDown", 10);
            Key(m_synger, Keys.Delete);

            Assert.Equal(new float[] { 0 }, Times());
            // Removing index 1 of 2 leaves one frame, and the selection falls back to it.
            Assert.Equal(0, m_synger.getSelected());
            Assert.Equal(20, Preview());

            // With one frame left, neither Delete nor a right press on that frame removes
            // anything.
            Key(m_synger, Keys.Delete);
            Mouse("OnMouseDown", 0, MouseButtons.Right);
            Assert.Equal(new float[] { 0 }, Times());
        }

        [Fact]
        public void Choosing_an_effect_shows_its_frame_and_timeline()
        {
            ListBox list = Get<ListBox>(m_effector, "effectSelect");
            list.SelectedIndex = 1;

            // Choosing another effect builds a new timeline.
            Assert.NotSame(m_synger, Get<SoundSynger.SoundSynger>(m_effector, "m_syng"));
            Panel panel = (Panel)Get<SplitContainer>(m_effector, "m_effectSplit").Panel2.Controls[0];
            Assert.Equal("baller", panel.Controls[0].Text);
            Assert.Same(m_effects[1].m_frames[0].m_params[1].ctrl.Parent, panel);
        }

        [Fact]
        public void Closing_the_editor_saves_the_edits_for_the_next_start()
        {
            Mouse("OnMouseDown", 10);
            Mouse("OnMouseMove", 20);
            Mouse("OnMouseUp", 20);
            ((HScrollBar)m_effects[0].m_frames[1].m_params[1].ctrl).Value = 33;
            Panel panel = (Panel)Get<SplitContainer>(m_effector, "m_effectSplit").Panel2.Controls[0];
            panel.Controls[0].Text = "kamera";
            WaitFor(() => m_effects[0].m_frames[1].m_params[1].m_value == 33);
            CloseEditor(m_effector);

            // A fresh FEffector reads back what closing the editor wrote.
            FEffector next = new FEffector();
            next.init(m_device);
            FEffect camera = Get<FEffect[]>(next, "m_effects")[0];
            Assert.Equal("kamera", camera.m_name);
            Assert.Equal(20, camera.m_frames[1].m_time, 0);
            Assert.Equal(33, camera.m_frames[1].m_params[1].m_value);
            // Frame 0, shown in the panel when the editor opened, keeps its narrow up sliders (0, 1, 0).
            Assert.Equal(new[] { 0, 1, 0 }, camera.m_frames[0].m_params.Skip(7).Take(3).Select(p => (int)p.m_value));
            // Six effects in the saved show still have frames.
            Assert.Equal(6, Get<FEffect[]>(next, "m_effects").Count(e => e.m_frames.Count > 0));
        }

        [Fact]
        public void A_time_picked_on_the_timeline_is_applied_to_the_clock_and_the_music_on_resume()
        {
            // The constructor's editor is closed so that only the engine's editor is open.
            CloseIfOpen();
            FDemoEngine engine = StartEngine();
            Key(engine, Keys.E);
            FEffector effector = Get<FEffector>(engine, "effector");
            m_synger = Get<SoundSynger.SoundSynger>(effector, "m_syng");
            // The press at 100 s is away from the markers at 0 s and 10 s, so it sets the time
            // rather than selecting a frame.
            Mouse("OnMouseDown", 100);
            float picked = effector.editor_getTime();

            Key(engine, Keys.P);
            engine.Render();
            CloseEditor(effector);

            Assert.Equal(100, picked, 0);
            Assert.InRange(Get<float>(engine, "time"), picked, picked + 1);
            // The expected position is the picked time in whole milliseconds, truncated, so about
            // 100 s gives about 100000.
            Assert.Equal((uint)(picked * 1000), Get<FMOD.Channel>(engine, "mFmodChannel").positionMs);
        }

        [Fact]
        public void WriteDebugFile_appends_the_live_values_to_effectLog()
        {
            CloseIfOpen();
            m_effects[0].writeDebugFile();
            m_effector.update(5);
            m_effects[0].writeDebugFile();

            string[] lines = File.ReadAllLines("effectLog");
            // Each call appends 12 lines, so the second call's block starts at index 12 with its
            // header.
            Assert.Equal(2 * 12, lines.Length);
            Assert.Equal("frame time 5  effect camera", lines[12]);
            Assert.Equal("True", lines[13].Trim());
            Assert.Equal("0", lines[14].Trim());
        }
    }
}
