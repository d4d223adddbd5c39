/*
 * Loads a mesh and an effect file named by two string parameters, then draws the mesh's first
 * subset once per pass of that effect. The constructor must register the parameters before init
 * reads their strings.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace ixrerio.effects
{
  class FEffect_shaderObject : FEffect
  {
    /// <summary>
    /// Hold the indexes returned by addParam, which getString uses to read the file paths.
    /// </summary>
    private int SHADER;
    private int OBJECT;
    private Effect m_effect;
    private Mesh m_mesh;

    ~FEffect_shaderObject()
    {
      if (m_mesh != null) m_mesh.Dispose();
      if (m_effect != null) m_effect.Dispose();
		}

    public override void init(Device aDevice)
    {
      ShaderFlags shaderFlags = ShaderFlags.NotCloneable;

      // Paths come from the current parameter values, which default to the ones registered in the
      // constructor.
      m_mesh = Mesh.FromFile(getString(OBJECT), MeshFlags.Managed, aDevice);
      m_effect = Effect.FromFile(aDevice, getString(SHADER), null, "\0", shaderFlags, null);
    }

    public FEffect_shaderObject()
    {
      m_name = "shader object";

      OBJECT = addParam("object", "data/melupallo.x");
      SHADER = addParam("shader", "data/empty.fx");

      addFrame(0, m_paramSet);

      m_params = m_paramSet;
    }

    public override void render(Device aDevice)
    {
      try
      {
        // Multiplied world, view, projection in Direct3D's row-vector order.
        m_effect.SetValue("worldViewProjection", aDevice.GetTransform(TransformType.World) * aDevice.GetTransform(TransformType.View) * aDevice.GetTransform(TransformType.Projection));

        float[] pos = new float[3];
        pos[0] = pos[1] = pos[2] = 0;
        m_effect.SetValue("pos", pos);

        // Begin returns the number of passes the technique needs.
        int numPasses = m_effect.Begin(0);
        for (int i = 0; i < numPasses; i++)
        {
          m_effect.BeginPass(i);
          m_mesh.DrawSubset(0);
          m_effect.EndPass();
        }
        m_effect.End();
      }
      catch (DirectXException e)
      {
        // A DirectX error shows a message box on every frame that fails.
        MessageBox.Show(e.Message, e.ErrorString);
      }
    }
  }
}
