/*
 * Draws a timeline over a fixed 175-second span: a waveform, one marker per keyframe time and a
 * red line at the current time. The owner fills it through setFrames, setData and updateTime.
 * Mouse and Delete-key edits change the frame list and the selection here first, then report
 * through the public delegates. A drag lives only in m_dragged and m_dragTime until the button is
 * released, when the frame is re-inserted in time order. updateTime repaints nothing itself, so
 * the red line moves at the next repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SoundSynger
{
    /// <summary>
    /// Timeline of the keyframe editor: the music's waveform across the show's 175 seconds, a
    /// marker for each keyframe of the edited effect and a line at the current time. Its list of
    /// frame times keeps the order of the effect's m_frames, so getSelected() indexes both.
    /// Every delegate is called after the list and the selection are already updated.
    /// </summary>
    public class SoundSynger : Control
    {
        public delegate void SelectFrame(int aNum);
        public delegate void PostSelectFrame();
        public delegate void MoveFrame(int aNum, float aTime);
        public delegate void AddFrame(float aTime);
        public delegate void RemoveFrame(int aNum);
        public delegate void SetTime(float aTime);

        public SelectFrame selectFrame;
        public PostSelectFrame postSelectFrame;
        public MoveFrame moveFrame;
        public AddFrame addFrame;
        public RemoveFrame removeFrame;
        public SetTime setTime;

        private const float SHOW_LENGTH = 175.0f;
        private const int MARKER_REACH = 3;

        /// <summary>
        /// Kept in ascending time order, which insertFrame relies on; setFrames copies its input as
        /// given, so sorted times are assumed.
        /// </summary>
        private List<float> m_frames = new List<float>();
        private float[] m_data = new float[0];
        /// <summary>
        /// -1 means no frame is selected; setFrames picks frame 0 whenever there is one.
        /// </summary>
        private int m_selected = -1;
        private float m_time;
        /// <summary>
        /// -1 when no drag is running; m_dragTime is where the dragged marker is drawn until
        /// release.
        /// </summary>
        private int m_dragged = -1;
        private float m_dragTime;

        public SoundSynger()
        {
            Dock = DockStyle.Fill;
            DoubleBuffered = true;
            SetStyle(ControlStyles.Selectable, true);
        }

        public void setFrames(float[] aFrames)
        {
            m_frames = new List<float>(aFrames);
            m_selected = m_frames.Count > 0 ? 0 : -1;
            Invalidate();
        }

        public void setData(float[] aData)
        {
            m_data = aData;
            Invalidate();
        }

        public int getSelected()
        {
            return m_selected;
        }

        public void updateTime(float aTime)
        {
            m_time = aTime;
        }

        private float xToTime(int x)
        {
            // Clamps x to the width, and Math.Max keeps a zero width from dividing by zero: on 700
            // pixels, x 350 gives 87.5 s, x -5 gives 0 and x 800 gives 175.
            return Math.Max(0, Math.Min(Width, x)) * SHOW_LENGTH / Math.Max(1, Width);
        }

        private int timeToX(float aTime)
        {
            // Truncates and does not clamp, so times past 175 s fall off the right edge; on 700
            // pixels, 10 s maps to x 40.
            return (int)(aTime * Width / SHOW_LENGTH);
        }

        private int frameAt(int x)
        {
            // The first frame within reach wins, so where markers overlap the lower index is hit.
            for (int i = 0; i < m_frames.Count; i++)
                if (Math.Abs(timeToX(m_frames[i]) - x) <= MARKER_REACH)
                    return i;
            return -1;
        }

        // A frame goes before the first later one, so it lands after frames at an equal time.
        private int insertFrame(float aTime)
        {
            int i = 0;
            // With [0, 10, 10], inserting 10 stops at i 3, after both equal times; the returned
            // index is where the new frame sits.
            while (i < m_frames.Count && m_frames[i] <= aTime)
                i++;
            m_frames.Insert(i, aTime);
            return i;
        }

        // The effect's last frame is never removed.
        private void removeSelected()
        {
            if (m_selected < 0 || m_frames.Count <= 1)
                return;
            int removed = m_selected;
            m_frames.RemoveAt(removed);
            // Selection stays at the same index or falls to the new last frame: removing index 2
            // of 3 selects 1, while removeFrame gets the old index 2.
            m_selected = Math.Min(removed, m_frames.Count - 1);
            Invalidate();
            if (removeFrame != null) removeFrame(removed);
            if (selectFrame != null) selectFrame(m_selected);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Focus lets a later Delete reach OnKeyDown, which the Selectable style allows.
            Focus();
            int frame = frameAt(e.X);

            if (e.Button == MouseButtons.Right)
            {
                // A right press on empty timeline does nothing; on a marker, postSelectFrame is
                // not called before the removal.
                if (frame >= 0)
                {
                    m_selected = frame;
                    removeSelected();
                }
                return;
            }
            if (e.Button != MouseButtons.Left)
                return;

            if (frame < 0)
            {
                // Only the time moves; the selection stays and no drag starts.
                if (setTime != null) setTime(xToTime(e.X));
                return;
            }
            // The pending edits of the frame that was selected are kept before the selection moves.
            if (postSelectFrame != null) postSelectFrame();
            m_selected = frame;
            m_dragged = frame;
            // The drag starts at the frame's own time, so a press and release with no movement
            // compares equal in OnMouseUp and reports nothing.
            m_dragTime = m_frames[frame];
            Invalidate();
            if (selectFrame != null) selectFrame(frame);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_dragged < 0)
                return;
            // Only the drawn position follows the mouse, clamped to 0..175 s; m_frames is
            // untouched until release.
            m_dragTime = xToTime(e.X);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int dragged = m_dragged;
            // Any button's release ends the drag, and it is cleared before the early return.
            m_dragged = -1;
            if (dragged < 0 || m_dragTime == m_frames[dragged])
                return;

            // With [0, 10], dragging index 0 to 150 leaves [10] and inserts at 1, then calls
            // moveFrame(0, 150) and selectFrame(1).
            m_frames.RemoveAt(dragged);
            m_selected = insertFrame(m_dragTime);
            Invalidate();
            if (moveFrame != null) moveFrame(dragged, m_dragTime);
            if (selectFrame != null) selectFrame(m_selected);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // OnMouseDown has already run for this double click, so on empty timeline setTime was
            // called first.
            if (e.Button != MouseButtons.Left || frameAt(e.X) >= 0)
                return;

            float time = xToTime(e.X);
            m_selected = insertFrame(time);
            Invalidate();
            // addFrame gets only the time; the new index reaches the owner through selectFrame.
            if (addFrame != null) addFrame(time);
            if (selectFrame != null) selectFrame(m_selected);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Delete)
                removeSelected();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Color.Black);

            // The waveform, scaled to its own peak, one column per pixel.
            float peak = 0;
            foreach (float v in m_data)
                peak = Math.Max(peak, v);
            // With no data, or no positive value, no waveform is drawn.
            if (peak > 0)
            {
                for (int x = 0; x < Width; x++)
                {
                    // The long product keeps x times the sample count from overflowing. Because x
                    // < Width, the index stays below the length: with 1000 samples on 500 pixels,
                    // x 250 reads sample 500.
                    float v = m_data[(int)((long)x * m_data.Length / Width)] / peak;
                    int h = (int)(v * Height);
                    g.DrawLine(Pens.DarkGreen, x, Height - h, x, Height);
                }
            }

            for (int i = 0; i < m_frames.Count; i++)
            {
                float time = (i == m_dragged) ? m_dragTime : m_frames[i];
                Pen pen = (i == m_selected) ? Pens.Yellow : Pens.Gray;
                int x = timeToX(time);
                g.DrawLine(pen, x, 0, x, Height);
                // The square is 2 × 3 + 1 = 7 pixels wide and centred on the line, matching the
                // hit area of frameAt.
                g.FillRectangle(pen.Brush, x - MARKER_REACH, 0, MARKER_REACH * 2 + 1, MARKER_REACH * 2 + 1);
            }

            int now = timeToX(m_time);
            g.DrawLine(Pens.Red, now, 0, now, Height);
        }
    }
}
