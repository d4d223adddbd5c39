/*
 * Keyframed effect base: subclasses declare named parameters with addParam, which build a layout
 * in m_paramSet, and each keyframe in m_frames holds its own parameter array at a time, with the
 * list kept in ascending time order. On each update the live m_params array is built once from the
 * layout. setTime then fills it from the frame at that time, or blends sliders between the two
 * surrounding frames, and takes the enabled flag from parameter 0. Render code in subclasses reads
 * these live values, while the editor methods change the frame selected in a SoundSynger and the
 * stream methods save and load name, layout and frames in one fixed line order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;
using SoundSynger;
using System.Windows.Forms;

namespace ixrerio {

    public abstract class FEffect {
        /// <summary>
        /// Set only by createSynger; the two apply methods return early while it is null and
        /// otherwise use its selected index to pick a frame.
        /// </summary>
        private SoundSynger.SoundSynger m_synger = null;

        /// <summary>
        /// Live parameter values for the current time, rewritten by setTime and read by getValue,
        /// getBool, getString and getVector3.
        /// </summary>
        public FParameter[] m_params;
        /// <summary>
        /// Parameter layout with default values, grown by addParam; its indices are the indices
        /// used in m_params and in every frame's parameter array.
        /// </summary>
        public FParameter[] m_paramSet = new FParameter[0];

        /// <summary>
        /// Keyframes kept sorted by ascending time by addFrame and applyFrameTimeChange, which the
        /// interval search in setTime relies on.
        /// </summary>
        public List<FFrame> m_frames = new List<FFrame>(0);

        /// <summary>
        /// Field initializers run before this body, so m_selected becomes 0 here in place of the -1
        /// on its declaration.
        /// </summary>
        public FEffect() {
            m_time = 0;
            m_selected = 0;
            addParam("enabled", false); // should be always 0, adding first to ensure the index.
        }
        public string m_name;
        private bool m_enabled;

        ///////// public interface ////////////

        protected float m_time;

        public abstract void init(Device aDevice);
        public abstract void render(Device aDevice);

        public void deviceLost(Device aDevice) { }
        public void deviceReset(Device aDevice) { }

        /// <summary>
        /// Builds m_params from the layout on the first call only; a subclass that assigns m_params
        /// itself skips this copy step.
        /// </summary>
        public void update(float aTime) {
            if (m_params == null) {
                m_params = new FParameter[m_paramSet.Length];
                for (int i = 0; i < m_paramSet.Length; i++)
                    m_params[i] = new FParameter(m_paramSet[i]);
            }
            m_time = aTime;
            // setTime sets m_enabled from parameter 0, and hides the effect before its first frame.
            setTime(m_time);
        } // update()

        public bool enabled() { return m_enabled; }
        public void enable() { m_enabled = true; }

        /// <summary>
        /// Hands the frame times to a new SoundSynger in list order, so its selected index maps
        /// straight to an index in m_frames.
        /// </summary>
        public SoundSynger.SoundSynger createSynger() {
            m_synger = new SoundSynger.SoundSynger();
            float[] frames = new float[m_frames.Count];
            for (int i = 0; i < frames.Length; i++)
                frames[i] = m_frames[i].m_time;
            
            m_synger.setFrames(frames);
            return m_synger;
        } // createSynger()

        private int m_selected = -1;

        // will set the state of the current effect to correspond to the selected frame
        public void selectFrame(int aNum) {
            // -1 means no frame is selected, and the live state is left as it is.
            if (aNum == -1)
                return;
            setTime(m_frames[aNum].m_time);
        } // selectFrame()

        // stores the edited state into the current frame, overwriting the one that already exists there
        public void applyFrameParameterChanges() {
            // Nothing can be applied before createSynger has run or while no frame is selected (a
            // negative index).
            if (m_synger == null)
                return;

            int curFrame = m_synger.getSelected();
            if (curFrame < 0)
                return;

            // Loops over the layout length, so each frame is expected to hold at least as many
            // parameters as m_paramSet.
            for (int i = 0; i < m_paramSet.Length; i++) {
                m_frames[curFrame].m_params[i].setParam();
            }

        } // applyFrameParameterChanges()

        /// <summary>
        /// Moves the selected frame so the list stays sorted for the given time; the frame's own
        /// m_time is not assigned here.
        /// </summary>
        public void applyFrameTimeChange(float time) {
            if (m_synger == null)
                return;
            int curFrame = m_synger.getSelected();
            if (curFrame < 0)
                return;

            // The frame is removed first so the search below compares only against the other
            // frames.
            FFrame swap = m_frames[curFrame];
            m_frames.RemoveAt(curFrame);

            // put new frame into right position
            for (int i = 0; i < m_frames.Count; i++) {
                // Both branches insert before the first remaining frame later than time, so equal
                // times go after existing ones; with frames at 1, 3, 5 and time 4 it lands at
                // index 2, and a time past all of them falls through to the append.
                if (i == 0) {
                    if (time < m_frames[i].m_time) {
                        m_frames.Insert(0, swap);
                        return;
                    }
                } else {
                    if (time < m_frames[i].m_time) {
                        m_frames.Insert(i, swap);
                        return;
                    }
                }
            }
            // wasn't added to the middle, add to the end:
            m_frames.Add(swap);
        } // applyFrameTimeChange()

        /// <summary>
        /// Wired to the name box built in edit, so typing renames the effect at once.
        /// </summary>
        private void editor_nameChanged(object sender, EventArgs e) {
            m_name = ((TextBox)sender).Text;
        }

        ///////// FRAMES //////////////

        public class FFrame {
            public FFrame() { }
            /// <summary>
            /// Gives the frame its own FParameter for each entry, so later edits to param do not
            /// change this frame's array.
            /// </summary>
            public FFrame(float time, FParameter[] param) {
                m_params = new FParameter[param.Length];
                for (int i = 0; i < m_params.Length; i++)
                    m_params[i] = new FParameter(param[i]);
                m_time = time;
            }
            public FParameter[] m_params;
            public float m_time;
        }

        /// LISÄTTY EDITORIIN

        public Panel edit(int aFrame) {
            // Also sets the frame that the editorGet and type-checking get methods read from.
            m_selected = aFrame;

            Panel newPanel = new Panel();

            int top = 4;

            // The name box is placed first, and each parameter row then starts 24 pixels further
            // down.
            TextBox name = new TextBox();
            name.Text = m_name;
            name.TextChanged += new EventHandler(editor_nameChanged);
            newPanel.Controls.Add(name);
            top += 24;

            // Controls come from the selected frame's parameters, so editing them changes that
            // keyframe, not the live values; each row puts an 80-wide label at left 0 and a
            // 200-wide control at left 80.
            foreach (FParameter p in m_frames[m_selected].m_params) {
                Control control = p.getControl();
                control.Top = top;
                control.Left = 80;
                control.Size = new System.Drawing.Size(200, control.Size.Height);
                newPanel.Controls.Add(control);

                Label l = new Label();
                l.Text = p.m_name;
                l.Size = new System.Drawing.Size(80, l.Size.Height);
                l.Top = top;
                l.Left = 0;
                l.AutoSize = false;
                newPanel.Controls.Add(l);

                top += 24;
            }
            newPanel.AutoScroll = true;
            newPanel.Dock = DockStyle.Fill;
            return newPanel;
        } // edit()

        /// FILE ACCESS


        public float editorGetValue(int ind) {
            // Read the selected frame's stored value, not the value blended for the current time,
            // and throw if the parameter has another type.
            if (m_frames[m_selected].m_params[ind].type != FParameter.Type.Slider)
                throw new Exception("not a slider");
            return m_frames[m_selected].m_params[ind].getValue();
        }

        public bool editorGetBool(int ind) {
            if (m_frames[m_selected].m_params[ind].type != FParameter.Type.Toggle)
                throw new Exception("not a toggle");
            return m_frames[m_selected].m_params[ind].m_toggle;
        }

        public string editorGetString(int ind) {
            if (m_frames[m_selected].m_params[ind].type != FParameter.Type.String)
                throw new Exception("not a string");
            return m_frames[m_selected].m_params[ind].m_string;
        }

        /// <summary>
        /// Reads three consecutive sliders starting at ind, so x, y and z must be added one after
        /// another and only the first index kept.
        /// </summary>
        public Microsoft.DirectX.Vector3 getVector3(int ind) {
            return new Microsoft.DirectX.Vector3(getValue(ind), getValue(ind + 1), getValue(ind + 2));
        }

        /// <summary>
        /// The type is checked against the selected frame, but the value returned is the live one
        /// set by setTime.
        /// </summary>
        public float getValue(int ind) {

            if (m_frames[m_selected].m_params[ind].type != FParameter.Type.Slider)
                throw new Exception("not a slider");

            return m_params[ind].getValue();
        }
        public bool getBool(int ind) {
            if (m_frames[m_selected].m_params[ind].type != FParameter.Type.Toggle)
                throw new Exception("not a toggle");

            return m_params[ind].m_toggle;
        }
        public string getString(int ind) { // gets last, current string
            if (m_frames[m_selected].m_params[ind].type != FParameter.Type.String)
                throw new Exception("not a string");

            return m_params[ind].m_string;
        }




        /////
        /// creation stuff
        /////




        public int addParam(string name, bool chk) { // with a checkbox
            // Each overload grows the layout by one entry and returns its index, which callers
            // keep to read the value later.
            Array.Resize<FParameter>(ref m_paramSet, m_paramSet.Length + 1);
            m_paramSet[m_paramSet.Length - 1] = new FParameter(name, chk);
            return m_paramSet.Length - 1;
        }
        public int addParam(string name, int value) { // with a slider
            // An int slider without a range gets 0 to 100.
            return addParam(name, value, 0, 100);
        }
        public int addParam(string name, int value, int start, int end) { // with a slider and auto distribution
            Array.Resize<FParameter>(ref m_paramSet, m_paramSet.Length + 1);
            m_paramSet[m_paramSet.Length - 1] = new FParameter(name, value, start, end);

            return m_paramSet.Length - 1;
        }
        public int addParam(string name, float value, int start, int end) { // with a slider and auto distribution
            Array.Resize<FParameter>(ref m_paramSet, m_paramSet.Length + 1);
            m_paramSet[m_paramSet.Length - 1] = new FParameter(name, value, start, end);



            return m_paramSet.Length - 1;
        }
        public int addParam(string name, string text) { // with a string. just with straight text at the moment
            Array.Resize<FParameter>(ref m_paramSet, m_paramSet.Length + 1);
            m_paramSet[m_paramSet.Length - 1] = new FParameter(name, text);

            return m_paramSet.Length - 1;
        }
        /// <summary>
        /// The time is truncated to a list index, so 2.7 reads frame 2; it is not a time lookup.
        /// </summary>
        public FParameter[] getFrame(float time) {
            return m_frames[(int)time].m_params;
        }

        /// <summary>
        /// Expects m_params to exist already, as update ensures, and with no frames the effect is
        /// hidden.
        /// </summary>
        public void setTime(float time) {
            m_time = time;
            if (m_frames.Count <= 0) {
                m_enabled = false;
                return;
            }
            for (int i = 0; i < m_frames.Count; i++) {
                // An exact match copies that frame whole, which also covers a time equal to the
                // upper end of an interval.
                if (m_frames[i].m_time == time) {
                    for (int j = 0; j < m_params.Length; j++)
                        m_params[j].set(m_frames[i].m_params[j]);
                    m_enabled = m_params[0].m_toggle;
                    return;
                }

                if (i > 0) {
                    // Time lies strictly after frame i-1 and up to frame i; earlier frames were
                    // already ruled out by the checks on them.
                    if (m_frames[i - 1].m_time < time && m_frames[i].m_time >= time) {
                        int len = m_frames[i - 1].m_params.Length;
                        for (int j = 0; j < len; j++) {
                            FParameter fm1 = m_frames[i - 1].m_params[j],
                                       fm2 = m_frames[i].m_params[j];

                            // Starts from the earlier frame, so toggles and strings hold their
                            // earlier value until the next frame is reached, and only sliders are
                            // blended.
                            m_params[j].set(m_frames[i - 1].m_params[j]);
                            FParameter m = m_params[j];
                            switch (m.type) {
                                case FParameter.Type.Toggle:
                                    m.m_toggle = m_frames[i - 1].m_params[j].m_toggle;
                                    if (j == 0)
                                        m_enabled = m.m_toggle;
                                    break;
                                case FParameter.Type.String:
                                    m.m_string = m_frames[i - 1].m_params[j].m_string;
                                    break;
                                case FParameter.Type.Slider:

                                    // The weight is 1 at the earlier frame and falls toward 0 at
                                    // the later one: frames at 2 and 6 with time 3 give 1 - 1/4 =
                                    // 0.75.
                                    float lowFrame = m_frames[i - 1].m_time,
                                          highFrame = m_frames[i].m_time,
                                          frameDistance = highFrame - lowFrame,
                                          timeAsFrameTime = 1 - (time - lowFrame) / (frameDistance);

                                    m.setScaledValue(fm1, fm2, timeAsFrameTime);
                                    break;
                            }// switch
                        }
                        return;
                    }
                } else if (time < m_frames[i].m_time) { // time is less than the effect starting frame, don't show
                    // Reached only on the first frame, when time comes before any keyframe.
                    m_enabled = false;
                    return;
                }
            }

            // Time is past the last frame, so its values are held.
            for (int i = 0; i < m_params.Length; i++) // for else
                m_params[i].set(m_frames[m_frames.Count - 1].m_params[i]);
            m_enabled = m_params[0].m_toggle;
        } // setTime()
       
        /// <summary>
        /// Writes the name, the frame count, the layout count, then a name line and type byte line
        /// per layout entry, then each frame's time followed by its parameters' own data;
        /// readStreamData reads back in this same order.
        /// </summary>
        public void writeStreamData(StreamWriter writer) {

            writer.WriteLine("{0}", m_name);

            writer.WriteLine("{0}", m_frames.Count); // this reveals the count
            // The count of the layout, whose entries follow.
            writer.WriteLine("{0}", m_paramSet.Length); // this reveals the count
            foreach(FParameter f in m_paramSet){
                writer.WriteLine("{0}", f.m_name);
                writer.WriteLine("{0}", (byte)f.type);
            }

            foreach (FFrame f in m_frames) {
                writer.WriteLine("{0}", f.m_time);
                foreach (FParameter m in f.m_params)
                    m.writeStreamData(writer);
            }
        } // writeStreamData()
        public void readStreamData(StreamReader reader) {
            m_name = reader.ReadLine();

            // A new list's capacity equals the count given, and the frame loop below uses that
            // capacity as the number of frames to read.
            m_frames = new List<FFrame>(Int32.Parse(reader.ReadLine()));
            int prCount = Int32.Parse(reader.ReadLine());
            m_paramSet = new FParameter[prCount];

            // Only name and type are stored for the layout, so default values are not restored
            // from the file.
            for (int i = 0; i < prCount; i++) {
                m_paramSet[i] = new FParameter();
                m_paramSet[i].m_name = reader.ReadLine();
                m_paramSet[i].type = (FParameter.Type)Byte.Parse(reader.ReadLine());
            }
            for (int i = 0; i < m_frames.Capacity; i++) {
                FFrame newFrame = new FFrame();
                newFrame.m_params = new FParameter[prCount];
                newFrame.m_time = Single.Parse(reader.ReadLine());
                for (int j = 0; j < m_paramSet.Length; j++) {
                    // Each frame parameter starts as a copy of its layout entry, giving it name
                    // and type before its stored value is read.
                    newFrame.m_params[j] = new FParameter(m_paramSet[j]);
                    newFrame.m_params[j].readStreamData(reader);
                }
                m_frames.Add(newFrame);
            }
        } // readStreamData()
        /// <summary>
        /// Inserts before the first frame with a later time, so frames with equal times keep the
        /// order they were added in.
        /// </summary>
        public void addFrame(float time, FParameter[] param) {
            if (m_frames.Count > 0) {
                for (int i = 0; i < m_frames.Count; i++)
                    if (m_frames[i].m_time > time) {
                        m_frames.Insert(i, new FFrame(time, param));
                        return;
                    }
            }
            m_frames.Add(new FFrame(time, param));
        }

        public void writeDebugFile() {
            // Appends to a file named effectLog in the working directory, one time-and-name line
            // followed by each toggle and slider value; string parameters are not written.
            StreamWriter file = new StreamWriter("effectLog", true);

            file.WriteLine(String.Format("frame time {0}  effect {1}", m_time, m_name));
            foreach (FParameter p in m_params) {
                if (p.type == FParameter.Type.Toggle)
                    file.WriteLine(String.Format("          {0}", p.m_toggle));
                if (p.type == FParameter.Type.Slider)
                    file.WriteLine(String.Format("          {0}", p.getValue()));
            }

            file.Close();


        } // writeDebugFile()
    } // class FEffect

}//namespace
