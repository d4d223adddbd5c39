/*
 * Holds one editable value that is a slider, a toggle or a string, along with the WinForms control
 * that edits it. Float sliders store their value and bounds multiplied by 1000, so an integer
 * scroll bar can step in thousandths, and getValue divides back. getControl builds the control and
 * keeps it in ctrl, and setParam later copies the control's state into the fields, so getControl
 * must be called first. setScaledValue blends two parameters, and writeStreamData and
 * readStreamData save and load the value as text lines.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ixrerio
{
    public class FParameter
    {
        public enum Type
        {
            Slider,
            Toggle,
            String,
        }

        public bool enabled;

        public String m_name;
        public Type type;

        public bool    m_toggle;
        public String  m_string;
        /// <summary>
        /// Slider value; for float sliders this is the real value times 1000.
        /// </summary>
        public float m_value;

        /// <summary>
        /// Slider bounds, in the same scaled units as m_value.
        /// </summary>
        private float m_sliderMin;
        private float m_sliderMax;

        public enum SLIDER_TYPE
        {
            FLOAT,
            INT,
        };

        private SLIDER_TYPE m_sliderType;

        /// <summary>
        /// Set by getControl and read by setParam.
        /// </summary>
        public Control ctrl;

        public FParameter()
        {
        }

        //copy ctor
        public FParameter(FParameter other)
        {
            set(other);
        }

        //operator = 
        public void set(FParameter other)
        {
            // Copies every field except ctrl, so the copy has no control until getControl is
            // called on it.
            this.enabled = other.enabled;
            this.m_name = other.m_name;
            this.type = other.type;
            this.m_toggle = other.m_toggle;
            this.m_value = other.m_value;
            this.m_string = other.m_string;
            this.m_sliderType = other.m_sliderType;
            this.m_sliderMin = other.m_sliderMin;
            this.m_sliderMax = other.m_sliderMax;
        }

        //checkbox
        public FParameter(string name, bool chk)
        {
            m_name = name;
            type = Type.Toggle;
            m_toggle = chk;
            enabled = true;
        }
        //textbox
        public FParameter(string name, string value)
        {
            m_name = name;
            type = Type.String;
            m_string = value;
            enabled = true;
        }
        //integer slider
        public FParameter(string name, int sliderValue, int begin, int end)
        {
            m_name = name;
            type = Type.Slider;
            m_sliderType = SLIDER_TYPE.INT;

            m_value = sliderValue;

            m_sliderMin = begin;
            m_sliderMax = end;
            enabled = true;
        }
        //float slider
        public FParameter(string name, float sliderValue, int min, int max)
        {
            m_name = name;
            type = Type.Slider;
            m_sliderType = SLIDER_TYPE.FLOAT;
            // For example, 0.5 in -300..300 is stored as 500 in -300000..300000.
            m_value = sliderValue * 1000.0f;
            
            m_sliderMin = min * 1000.0f;
            m_sliderMax = max * 1000.0f;
            enabled = true;
        }

        public Control getControl()
        {
            switch (type)
            {
                case Type.String:
                    
                    TextBox textbox = new TextBox();
                    textbox.Text = m_string;
                    ctrl = textbox;
                    return textbox;

                case Type.Toggle:
                    CheckBox checkbox = new CheckBox();
                    checkbox.Checked = m_toggle;
                    ctrl = checkbox;
                    return checkbox;

                case Type.Slider:
                    HScrollBar hscroll = new HScrollBar();
                    hscroll.Padding = new Padding(1, 0, 4, 50);

                    // The cast applies before the division, so these are integer steps. A range of
                    // -300000..300000 gives 3000 and 24000, while an int range of 100 gives a
                    // SmallChange of 0.
                    hscroll.SmallChange = (int)(m_sliderMax - m_sliderMin) / 200;
                    hscroll.LargeChange = (int)(m_sliderMax - m_sliderMin) / 25;

                    switch( m_sliderType )
                    {
                        case SLIDER_TYPE.FLOAT:
                            {
                                hscroll.Minimum = (int)m_sliderMin;
                                hscroll.Maximum = (int)m_sliderMax;
                                // HScrollBar rejects a Value outside Minimum..Maximum, so the
                                // stored value must lie within the bounds.
                                hscroll.Value = (int)m_value;
                            }
                            break;
                        case SLIDER_TYPE.INT:
                            {
                                hscroll.Minimum = (int)m_sliderMin;
                                hscroll.Maximum = (int)m_sliderMax;
                                hscroll.Value = (int)m_value;
                            }
                            break;
                    }



                    ctrl = hscroll;

                    return hscroll;
            }
            
            return null;
        }
     
        /// <summary>
        /// A float slider holding 1500 returns 1.5; int sliders return the stored value truncated.
        /// </summary>
        public float getValue()
        {
            if (m_sliderType == SLIDER_TYPE.FLOAT)
            {
                return m_value / 1000.0f;
            }
            else
            {
                return (int)m_value;
            }
        }
        public void setParam()
        {
            // Any exception here, such as a null ctrl or a control of another kind, is swallowed
            // and leaves the fields unchanged.
            try
            {
                switch (type)
                {
                    case Type.Slider:
                        // Both branches store the raw scroll value; for float sliders that value
                        // is already in thousandths.
                        if (m_sliderType == SLIDER_TYPE.FLOAT)
                        {
                            m_value = ((HScrollBar)ctrl).Value;
                        }
                        else
                        {
                            m_value = ((HScrollBar)ctrl).Value;
                        }
                        break;

                    case Type.String:
                        m_string = ctrl.Text;
                        break;

                    case Type.Toggle:
                        m_toggle = ((CheckBox)ctrl).Checked;
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// This is a linear blend with weight t on p1 and 1 - t on p2, so t = 1 gives p1 and t = 0
        /// gives p2. Only p1's slider kind is checked. For int sliders the result is truncated: p1
        /// = 10, p2 = 20 and t = 0.25 give 17.5, which is stored as 17.
        /// </summary>
        public void setScaledValue(FParameter p1, FParameter p2, float t)
        {
            if (p1.m_sliderType == SLIDER_TYPE.INT)
            {
                m_value = (int)((p1.m_value * (t)) + (p2.m_value * (1.0f - t)));
            }
            else
            {
                m_value = ((p1.m_value * (t)) + (p2.m_value * (1.0f - t)));
            }
        }
        
        /// <summary>
        /// Writes the value data one item per line, without the name or type. A slider takes four
        /// lines: kind (0 for float, 1 for int), min, max and the scaled value.
        /// </summary>
        public void writeStreamData(StreamWriter writer)
        {
            switch (type)
            {
                case Type.Slider:
                    {
                        writer.WriteLine("{0}", (byte)m_sliderType);
                        writer.WriteLine("{0}", m_sliderMin);
                        writer.WriteLine("{0}", m_sliderMax);
                        writer.WriteLine("{0}", m_value);
                    }
                    break;

                case Type.String:
                    {
                        writer.WriteLine("{0}", m_string);
                    }
                    break;

                case Type.Toggle:
                    {
                        writer.WriteLine("{0}", m_toggle);
                    }
                    break;
            }
        }

        public void readStreamData(StreamReader reader)
        {
            // Reads according to this object's own type, so that type must already match what was
            // written, and the lines must come in the order writeStreamData wrote them.
            switch (type)
            {
                case Type.Slider:
                    m_sliderType = (SLIDER_TYPE)byte.Parse(reader.ReadLine());
                    m_sliderMin = float.Parse(reader.ReadLine());
                    m_sliderMax = float.Parse(reader.ReadLine());
                    m_value = float.Parse(reader.ReadLine());
                    break;

                case Type.String:
                    m_string = reader.ReadLine();
                    break;

                case Type.Toggle:
                    m_toggle = bool.Parse(reader.ReadLine());
                    break;
            }
        }
        /// <summary>
        /// Has an event-handler signature, so it can be attached to a control's change event.
        /// </summary>
        private void guiChangeParam(Object o, EventArgs e)
        {
            setParam();
        }
    };
}
