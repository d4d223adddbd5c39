/*
 * Draws one mesh loaded from data/flo1.x through an effect file, passing it the combined
 * world-view-projection matrix and a three-float position taken from this object's parameters.
 * init must run with a device before render, because render uses the mesh and effect that init
 * loads.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace ixrerio.effects
{
    class FEffect_flo : FEffect
    {
        int FLO_POS;

        Mesh m_flo1;
        Effect m_effect;

        ~FEffect_flo()
        {
            if (m_flo1 != null) m_flo1.Dispose();
            if (m_effect != null) m_effect.Dispose();
        }

        public override void init(Device aDevice)
        {
            ShaderFlags shaderFlags = ShaderFlags.NotCloneable;

            m_flo1 = Mesh.FromFile("data//flo1.x", MeshFlags.Managed, aDevice);
            m_effect = Effect.FromFile(aDevice, "data//empty.fx", null, null, shaderFlags, null);
        }

        public FEffect_flo()
        {
            m_name = "flo object";

            // render reads y and z at FLO_POS+1 and FLO_POS+2, so these three addParam calls must
            // stay together and in this order.
            FLO_POS = addParam("flo.pos.x", 0.0f, -300, 300);
            addParam("flo.pos.y", 0.0f, -300, 300);
            addParam("flo.pos.z", 0.0f, -300, 300);

            addFrame(0.0f, m_paramSet);
            m_params = m_paramSet;
        }
        public override void render(Device aDevice)
        {
            try
            {
                // Matrices multiply in Direct3D row-vector order: world, then view, then
                // projection.
                m_effect.SetValue("worldViewProjection", 
                    aDevice.GetTransform(TransformType.World) *
                    aDevice.GetTransform(TransformType.View) *
                    aDevice.GetTransform(TransformType.Projection));

                float[] pos = { getValue(FLO_POS), getValue(FLO_POS+1), getValue(FLO_POS+2)};
                m_effect.SetValue("pos", pos);


                // Begin returns the technique's pass count, and subset 0 is drawn once per pass.
                int passCount = m_effect.Begin(0);

                for (int iPass = 0; iPass < passCount; iPass++)
                {
                    m_effect.BeginPass(iPass);
                    m_flo1.DrawSubset(0);

                    m_effect.EndPass();
                }
                


                m_effect.End();
            }
            catch (Microsoft.DirectX.DirectXException e)
            {
                // A DirectX failure is shown in a message box, and the frame goes on without this
                // object.
                MessageBox.Show(e.Message, e.ErrorString);
            }
        }
    }
}
