/*
 * Holds a fixed set of effects, initialises them with a Direct3D device, and loads their saved
 * keyframe data from the file "testi" by index. Each frame it renders the enabled effects and
 * updates all of them. edit() opens a WinForms editor with an effect list, a panel for editing the
 * effect, and a SoundSynger timeline built from data/grr.raw. A background thread applies the
 * selected frame's parameters while the form exists, then writes every effect back to "testi". UI
 * handlers write m_selectedEffect and m_selectedFrame, and both update and the editor thread read
 * them.
 */
namespace ixrerio
{
	using Microsoft.DirectX;
	using System.Drawing;
	using System.Windows.Forms;

  ///<summary>
  /// effect objektien hallinta ja editori
  ///</summary>
  public class FEffector
  {
    /// <summary>
    /// Grows by one slot per addEffect. An effect's index here is also its position in the saved
    /// file and in the editor list.
    /// </summary>
    private FEffect[] m_effects;
    private ListBox effectSelect;
    private Panel effectEditPanel;
    private Form editorForm;

    private SplitContainer m_editorMain;
    private SplitContainer m_effectSplit;

    private SoundSynger.SoundSynger m_syng;
    /// <summary>
    /// Volatile because UI event handlers write it while the editor thread reads it in its loop.
    /// </summary>
    private volatile int m_selectedEffect;
    private volatile int m_selectedFrame;
    private bool m_editing;

    /// <summary>
    /// Set by editor_setTime and consumed once by editor_timeSet.
    /// </summary>
    private bool newTime;
    private float m_editorTime;
    /// <summary>
    /// -1 makes the first editor_updateTime after a new synger redraw for any time above -0.95.
    /// </summary>
    private float editor_last_syng_time = -1;

    public FEffector()
    {
      // Starts empty so each addEffect call can resize the array by one.
      m_effects = new FEffect[0];

      // The order of these calls fixes each effect's index, which init and the editor thread use
      // to match file records to effects.
      addEffect(new FEffect_camera());
      addEffect(new effects.FEffect_ball());
      addEffect(new effects.FEffect_shaderObject());
      addEffect(new Wierus());
      addEffect(new effects.FEffect_spikes());
      addEffect(new effects.FEffect_flo());
    }

    ~FEffector()
    {
      m_effects = null;
    }

    public void init(Microsoft.DirectX.Direct3D.Device aDevice)
    {
      // Every effect gets its device resources before any saved data is read into it.
      foreach (FEffect ef in m_effects)
      {
        ef.init(aDevice);
      }

      {
        // read data from file
        System.IO.FileStream file = new System.IO.FileStream("testi", System.IO.FileMode.Open);
        System.IO.StreamReader reader = new System.IO.StreamReader(file);

        // The first line holds the effect count. Records follow in index order, and the loop stops
        // early if the stream ends.
        int effects = int.Parse(reader.ReadLine());

        for (int i = 0; i < effects; i++)
        {
          if (reader.EndOfStream)
            break;

          // All effects share one reader, so each must consume exactly the lines its
          // writeStreamData wrote, or the next effect reads the wrong data.
          m_effects[i].readStreamData(reader);
        }

        reader.Close();
      }
    }

    /// <summary>
    /// piirä kaikki objektit
    /// </summary>
    /// <param name="aDevice"></param>
    public void render(Microsoft.DirectX.Direct3D.Device aDevice)
    {
      foreach (FEffect ef in m_effects)
      {
        if (!ef.enabled())
          continue;

        ef.render(aDevice);
      }
    }

    /// <summary>
    /// päivitä kaikki objektit
    /// </summary>
    /// <param name="aTime"></param>
    public void update(float aTime)
    {
      // While editing, the caller's time is replaced by the selected frame's time so every effect
      // shows that keyframe. With no selection, nothing is updated.
      if (editing())
      {
        if (m_selectedEffect < 0)
          return;
        if (m_selectedFrame < 0)
          return;

        aTime = m_effects[m_selectedEffect].m_frames[m_selectedFrame].m_time;
      }

      foreach (FEffect ef in m_effects)
        ef.update(aTime);
    }

    /// <summary>
    /// lisää effect
    /// </summary>
    /// <param name="ef"></param>
    public void addEffect(FEffect ef)
    {
      // Example: with 5 effects, Resize makes 6 slots and the new effect goes into index 5.
      System.Array.Resize(ref m_effects, m_effects.Length + 1);
      m_effects[m_effects.Length - 1] = ef;
    }

    public bool editing()
    {
      return m_editing;
    }

    /// <summary>
    /// avaa effect editori
    /// </summary>
    public void edit()
    {
      m_editing = true;

      Cursor.Show();

      // Layout: m_editorMain splits top and bottom. The top holds m_effectSplit (list on the left,
      // edit panel on the right), and the bottom receives the synger.
      editorForm = new Form();
      editorForm.Size = new Size(400, 400);
      m_editorMain = new SplitContainer();
      m_editorMain.Size = new Size(440, 400);
      m_editorMain.SplitterWidth = 4;
      m_editorMain.BorderStyle = BorderStyle.FixedSingle;
      m_editorMain.Orientation = Orientation.Horizontal;
      m_editorMain.Dock = DockStyle.Fill;
      m_editorMain.SplitterDistance = 300;

      m_effectSplit = new SplitContainer();
      m_effectSplit.Size = new Size(440, 400);
      m_effectSplit.SplitterWidth = 4;
      m_effectSplit.BorderStyle = BorderStyle.FixedSingle;
      m_effectSplit.Dock = DockStyle.Fill;
      m_effectSplit.SplitterDistance = 100;

      effectSelect = new ListBox();

      effectSelect.IntegralHeight = false;
      effectSelect.Size = new Size(200, 400);
      effectSelect.Parent = m_effectSplit.Panel1;
      effectSelect.Dock = DockStyle.Fill;

      for (int i = 0; i < m_effects.Length; i++)
        effectSelect.Items.Add(m_effects[i].m_name);

      m_effectSplit.Panel1.Controls.Add(effectSelect);

      // Selects the first effect. The catch covers an empty list, where Items[0] is out of range.
      m_selectedEffect = 0;
      try
      {
        effectSelect.SelectedItem = effectSelect.Items[m_selectedEffect];
      }
      catch (System.ArgumentOutOfRangeException) { }

      FEffect effect = m_effects[m_selectedEffect];

      // Builds the edit panel for the effect's frame 0.
      effectEditPanel = m_effects[m_selectedEffect].edit(0);

      m_effectSplit.Panel2.Controls.Add(effectEditPanel);
      effectEditPanel.Parent = m_effectSplit.Panel2;

      // Handlers are attached only after the initial selection, so setting SelectedItem above does
      // not run effectSelect_SelectedIndexChanged before effectEditPanel exists.
      effectSelect.SelectedIndexChanged += new System.EventHandler(effectSelect_SelectedIndexChanged);
      effectSelect.DoubleClick += new System.EventHandler(effectSelect_doubleClick);

      m_editorMain.Panel1.Controls.Add(m_effectSplit);

      // Creates the timeline for the first effect and puts it in the bottom panel.
      editor_createSynger(effect);

      editorForm.Controls.Add(m_editorMain);
      editorForm.Show();

      // The thread runs until the form is closed and then saves, so edit returns at once.
      System.Threading.Thread thr = new System.Threading.Thread(editorThreadFunc);
      thr.Start();
    }

    /// <summary>
    /// thread functio editoria varten
    /// </summary>
    private void editorThreadFunc()
    {
      // Created turns false once the form is closed, which ends the loop and leads to the save
      // below.
      while (editorForm.Created)
      {
        if (m_selectedEffect >= 0 && m_selectedFrame >= 0)
        {
          // Indexes past the end, for example after frames are removed, are clamped back to 0.
          if (m_selectedEffect >= m_effects.Length)
            m_selectedEffect = 0;
          if (m_selectedFrame >= m_effects[m_selectedEffect].m_frames.Count)
            m_selectedFrame = 0;

          // The UI thread can remove a frame or choose another effect between the checks above
          // and this read; that pass is skipped and the next one takes the new selection.
          try
          {
            foreach (FParameter p in m_effects[m_selectedEffect].m_frames[m_selectedFrame].m_params)
            {
              // Re-applies each parameter of the selected frame on every pass, about every 10 ms.
              p.setParam();
            }
          }
          catch (System.ArgumentOutOfRangeException) { }
        }

        // The editor's window belongs to the main thread, whose loop pumps its messages; pumping
        // here as well took the main thread's X events away from it under Mono and hung it.
        System.Threading.Thread.Sleep(10);
      }

      // save data to file, in the layout that init reads
      System.IO.StreamWriter writer = new System.IO.StreamWriter("testi");
      // The count is written first, matching the layout init parses.
      writer.WriteLine("{0}", m_effects.Length);
      foreach (FEffect ef in m_effects)
        ef.writeStreamData(writer);
      writer.Close();

      // editing stays true until the save is done, so update keeps using frame times until then.
      m_editing = false;
    }

    public void editor_updateTime(float aTime)
    {
      m_syng.updateTime(aTime);
      // The time always goes to the synger, but a redraw happens only when the time has moved more
      // than 0.05 since the last one. Example: last redraw at 1.00, then 1.03 does not redraw,
      // while 1.06 redraws and becomes the new reference.
      if (System.Math.Abs(aTime - editor_last_syng_time) > 0.05)
      {
        editor_last_syng_time = aTime;
        m_syng.Invalidate();
      }
    }

    /// <summary>
    /// aseta editorin aika
    /// </summary>
    /// <param name="aTime"></param>
    public void editor_setTime(float aTime)
    {
      newTime = true;
      m_editorTime = aTime;
      editor_updateTime(m_editorTime);
    }

    /// <summary>
    /// onko aika asetettu?
    /// </summary>
    /// <returns>asetettu?</returns>
    public bool editor_timeSet()
    {
      // Read-and-reset: returns true once per editor_setTime call.
      bool rv = newTime;
      newTime = false;

      return rv;
    }

    /// <summary>
    /// hae editorin aika
    /// </summary>
    /// <returns></returns>
    public float editor_getTime()
    {
      return m_editorTime;
    }

    /// <summary>
    /// Takes frame aNum out, gives it the new time, and reinserts it before the first frame with a
    /// later time, keeping the list ordered by time. Example: times 0,2,5 with index 0 moved to 3
    /// gives 2,5, then 3 is inserted before 5, giving 2,3,5. A frame whose time equals an existing
    /// one goes after it.
    /// </summary>
    private void editor_moveFrame(int aNum, float aTime)
    {
      if (m_selectedEffect < 0)
        return;

      FEffect.FFrame frame = m_effects[m_selectedEffect].m_frames[aNum];
      frame.m_time = aTime;

      m_effects[m_selectedEffect].m_frames.RemoveAt(aNum);
      // If it was the only frame, it goes back at index 0 and the selection is left unchanged.
      if (m_effects[m_selectedEffect].m_frames.Count == 0)
      {
        m_effects[m_selectedEffect].m_frames.Insert(0, frame);
        return;
      }
      else if (m_effects[m_selectedEffect].m_frames[0].m_time > aTime)
      {
        m_effects[m_selectedEffect].m_frames.Insert(0, frame);
        // After reordering, the selected index is re-read from the timeline.
        m_selectedFrame = m_syng.getSelected();
        return;
      }
      for (int i = 1; i < m_effects[m_selectedEffect].m_frames.Count; i++)
        if (m_effects[m_selectedEffect].m_frames[i].m_time > aTime)
        {
          m_effects[m_selectedEffect].m_frames.Insert(i, frame);
          m_selectedFrame = m_syng.getSelected();
          return;
        }

      // No frame is later, so the moved frame goes at the end.
      m_effects[m_selectedEffect].m_frames.Add(frame);

      m_selectedFrame = m_syng.getSelected();
    }

    /// <summary>
    /// Ignores the call when no effect or no frame is selected, then re-reads the selection after
    /// removal.
    /// </summary>
    private void editor_removeFrame(int aNum)
    {
      if (m_selectedEffect < 0)
        return;
      if (aNum < 0)
        return;

      m_effects[m_selectedEffect].m_frames.RemoveAt(aNum);

      m_selectedFrame = m_syng.getSelected();
    }

    private void editor_addFrame(float aTime)
    {
      if (m_selectedEffect < 0)
        return;

      m_selectedFrame = m_syng.getSelected();
      // Copies the parameters of the frame before the selected one, clamped at 0. Example: with
      // frame 3 selected, frame 2's parameters are used. With frame 0 or 1 selected, frame 0's are
      // used.
      m_effects[m_selectedEffect].addFrame(aTime, m_effects[m_selectedEffect].m_frames[System.Math.Max(0, m_selectedFrame - 1)].m_params);
    }

    private void editor_createSynger(FEffect ef)
    {
      System.IO.FileStream file = new System.IO.FileStream("data/grr.raw", System.IO.FileMode.Open);
      System.IO.StreamReader reader = new System.IO.StreamReader(file);
      char[] buf = new char[file.Length];
      // The file is decoded as characters. Slots that ReadBlock does not fill stay zero.
      reader.ReadBlock(buf, 0, (int)file.Length);

      float[] nBuffer;

      nBuffer = new float[file.Length / 5];

      // Every 5 characters are summed and divided by 280 into one value. Example: 10,20,30,40,50
      // sum to 150, giving about 0.536. A 1000-byte file yields 200 values.
      for (int i = 0; i < nBuffer.Length; i++)
      {
        int n = 0;
        for (int j = 0; j < 5; j++)
          n += buf[i * 5 + j];

        nBuffer[i] = n / 280.0f;
      }
      reader.Close();
      // A new synger is created on each effect change, so the handlers below are attached to the
      // new instance.
      m_syng = ef.createSynger();
      editor_last_syng_time = -1;

      m_syng.selectFrame += new SoundSynger.SoundSynger.SelectFrame(effectSelect_SelectedFrameChanged);
      m_syng.postSelectFrame += new SoundSynger.SoundSynger.PostSelectFrame(this.effectSelect_PreSelectedFrameChanged);
      m_syng.moveFrame += new SoundSynger.SoundSynger.MoveFrame(editor_moveFrame);
      m_syng.addFrame += new SoundSynger.SoundSynger.AddFrame(editor_addFrame);
      m_syng.removeFrame += new SoundSynger.SoundSynger.RemoveFrame(editor_removeFrame);
      m_syng.setTime += new SoundSynger.SoundSynger.SetTime(editor_setTime);

      m_syng.setData(nBuffer);
      // Selecting frame 0 goes through effectSelect_SelectedFrameChanged, which sets
      // m_selectedFrame and the edit panel.
      m_syng.selectFrame(0);

      // Replaces any previous timeline in the bottom panel.
      m_editorMain.Panel2.Controls.Clear();
      m_editorMain.Panel2.Controls.Add(m_syng);
    }

    private void effectSelect_doubleClick(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// The sender's parent container is m_effectSplit. Its right panel gets the new effect's
    /// frame-0 editor, and a fresh timeline is built for the new effect.
    /// </summary>
    private void effectSelect_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      m_selectedEffect = effectSelect.SelectedIndex;
      ((SplitContainer)((SplitterPanel)((Control)sender).Parent).GetContainerControl()).Panel2.Controls.Clear();
      effectEditPanel.Controls.Clear();
      effectEditPanel = m_effects[m_selectedEffect].edit(0);
      ((SplitContainer)((SplitterPanel)((Control)sender).Parent).GetContainerControl()).Panel2.Controls.Add(effectEditPanel);
      editor_createSynger(m_effects[m_selectedEffect]);
    }

    private void effectSelect_PreSelectedFrameChanged()
    {
      // Runs on the synger's postSelectFrame event and stores the edited values into the effect's
      // current frame.
      m_effects[m_selectedEffect].applyFrameParameterChanges();
    }

    private void effectSelect_SelectedFrameChanged(int aNum)
    {
      // Indexes past the last frame are ignored.
      if (aNum >= m_effects[m_selectedEffect].m_frames.Count)
        return;

      m_effects[m_selectedEffect].selectFrame(aNum);
      m_selectedFrame = aNum;

      m_effectSplit.Panel2.Controls.Clear();

      // An edit panel is added only when the timeline reports a selection (0 or more).
      if (m_syng.getSelected() >= 0)
        m_effectSplit.Panel2.Controls.Add(m_effects[m_selectedEffect].edit(aNum));
    }
  }
}
