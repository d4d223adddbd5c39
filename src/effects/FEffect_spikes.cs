/*
 * Draws a mesh through an HLSL effect file, viewed by a camera built from parameters. init loads
 * the mesh, the effect and a texture from the data folder, and the constructor registers the
 * camera, fov and spherify parameters. render must run after init: it builds the transforms from
 * the current values, picks one of two techniques by the spherify value and draws subset 0 once
 * per effect pass.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ixrerio.effects
{
    class FEffect_spikes : FEffect
    {

        /// <summary>
        /// As in the camera effect, only the index of each .x parameter is kept. getVector3 is
        /// given that index, and .y and .z follow it in registration order.
        /// </summary>
        private int CAM_POS;
        private int CAM_TGT;
        private int CAM_UP;
        private int FOV;
        private int SPHERIFY;

        private float m_spherify;

        private Vector3 m_camPos;
        private Vector3 m_camTgt;
        private Vector3 m_camUp;

        private Mesh m_mesh;
        private Microsoft.DirectX.Direct3D.Effect m_effect;
        private Texture m_texture2;

        public override void init(Device aDevice)
        {
            // These flags compile the effect so its vertex and pixel shaders run in software
            // without optimization.
            ShaderFlags shaderFlags = ShaderFlags.NotCloneable
                | ShaderFlags.ForceVertexShaderSoftwareNoOptimizations
                | ShaderFlags.ForcePixelShaderSoftwareNoOptimizations;
            
            m_mesh = Mesh.FromFile("data/testipallo.x", MeshFlags.Managed
                , aDevice);

            m_effect = Effect.FromFile(aDevice, "data/twirl.fx"
                , null, "\0", shaderFlags, null);

            m_texture2 = TextureLoader.FromFile(aDevice, "data/cc_alas.jpg");
        }

        private float[] ff = { 0, 0, 0 };

        public FEffect_spikes() 
        {
            m_name = "spikes";

            CAM_POS = addParam("cam.pos.x", 0, -400, 400);
            addParam("cam.pos.y", 0, -400, 400);
            addParam("cam.pos.z", 0, -400, 400);

            CAM_TGT = addParam("cam.tgt.x", 10, -200, 200);
            addParam("cam.tgt.y", 100, -200, 200);
            addParam("cam.tgt.z", 10, -200, 200);

            CAM_UP  = addParam("cam.up.x", 0, -1, 1);
            addParam("cam.up.y", 0, -1, 1);
            addParam("cam.up.z", 1, -1, 1);

            FOV = addParam("fov", 90, 0, 360);
            // Spherify ranges from -5 to 1. Values below -0.5 select the other technique in
            // render.
            SPHERIFY = addParam("spherify", 1, -5, 1);

            addFrame(0, m_paramSet);
            m_params = m_paramSet;
        }

        public override void render(Device aDevice)
        {
            m_camPos = getVector3(CAM_POS);
            m_camTgt = getVector3(CAM_TGT);
            m_camUp = getVector3(CAM_UP);

            m_spherify = getValue(SPHERIFY);

            aDevice.Transform.World = Matrix.Identity;
            aDevice.Transform.View = Matrix.LookAtLH(m_camPos,
              m_camTgt,
              m_camUp);
            aDevice.Transform.Projection = Matrix.PerspectiveFovLH(
              (float)(getValue(FOV) / 160.0 * Math.PI)
              , 1, 1, 1000);

            aDevice.SetTransform(TransformType.Projection, aDevice.Transform.Projection);
            aDevice.SetTransform(TransformType.World, aDevice.Transform.World);
            aDevice.SetTransform(TransformType.View, aDevice.Transform.View);

            aDevice.RenderState.CullMode = Cull.Clockwise;
            // Texture stage 0 is cleared so that no earlier texture stays bound while the mesh is
            // drawn.
            aDevice.SetTexture(0, null);

            // Draw mesh
            try
            {
                int passes = 0;
                // For example, a spherify of 1 or 0 takes the minifix branch, while -1 takes
                // PASKA, which gets the unscaled world matrix.
                if (m_spherify < -0.5)
                {
                    m_effect.Technique = "PASKA";
                    m_effect.SetValue("World", aDevice.GetTransform(TransformType.World));
                }
                else
                {
                    m_effect.Technique = "minifix";
                    // teema swings between 50 and 130 around 90, following a sine of time divided
                    // by 70.
                    m_effect.SetValue("teema", (float)(90 + 40 * Math.Sin(m_time / 70)));

                    // The world was just set to identity, so k ends up as a uniform 0.35 scale
                    // that shrinks the mesh.
                    Matrix k = aDevice.GetTransform(TransformType.World);
                    k.Scale(0.35f, 0.35f, 0.35f);
                    m_effect.SetValue("World", k);
                }

                m_effect.SetValue("spherify", m_spherify);
                m_effect.SetValue("View"
                    , aDevice.GetTransform(TransformType.View));
                m_effect.SetValue("Projection"
                    , aDevice.GetTransform(TransformType.Projection));
                m_effect.SetValue("time", m_time);

                // Begin returns the technique's pass count. The mesh is drawn once inside each
                // BeginPass/EndPass pair, and End then closes the effect.
                passes = m_effect.Begin(0);

                for (int i = 0; i < passes; i++)
                {
                    m_effect.BeginPass(i);

                    m_mesh.DrawSubset(0);

                    m_effect.EndPass();
                }

                m_effect.End();
            }
            catch (DirectXException e)
            {
                throw e;
            }
        }
    }
}
