/*
 * Effect that draws a textured ground plane and then a mesh ball, each with its own shader, from a
 * camera at one keyframed point looking at the ball's keyframed position with Z as up. The
 * constructor declares ball position, camera position and field of view as sliders and adds one
 * frame at time 0; init loads the meshes, shaders and textures, which render then feeds with the
 * live parameter values and the effect time.
 */
using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace ixrerio.effects {
    class FEffect_ball: FEffect {

        /// <summary>
        /// Indices of the first of three consecutive sliders for each position, read with
        /// getVector3, and of the field-of-view slider.
        /// </summary>
        private int BALL_POS, CAM_POS, FOV;

        Vector3 m_ballPos, m_camPos;

        Mesh m_mesh = null;
        Effect m_effect = null, m_geffect;
        CubeTexture m_texture;
        Texture m_texture2;
        Mesh m_ground;

        /// <summary>
        /// Each resource is checked for null because init may not have run before collection.
        /// </summary>
        ~FEffect_ball() {
            if (m_mesh != null) m_mesh.Dispose();
            if (m_effect != null) m_effect.Dispose();
            if (m_geffect != null) m_geffect.Dispose();
            if (m_texture2 != null) m_texture2.Dispose();
            if (m_texture != null) m_texture.Dispose();
            if (m_ground != null) m_ground.Dispose();
        }

        public override void init(Device aDevice) {

            m_mesh = Mesh.FromFile(
                "data/paska.x",
                MeshFlags.Managed,
                aDevice);

            // Both shader files are compiled with software vertex and pixel shaders and no
            // optimizations.
            ShaderFlags shaderFlags = ShaderFlags.NotCloneable;
            shaderFlags |= ShaderFlags.ForceVertexShaderSoftwareNoOptimizations;
            shaderFlags |= ShaderFlags.ForcePixelShaderSoftwareNoOptimizations;
            m_effect = Effect.FromFile(aDevice, "data/solu.fx", null, "\0", shaderFlags, null);
            m_geffect = Effect.FromFile(aDevice, "data/aalto.fx", null, "\0", shaderFlags, null);


            m_texture = TextureLoader.FromCubeFile(aDevice, "data/LobbyCube.dds");
            m_texture2 = TextureLoader.FromFile(aDevice, "data/cc_alas.jpg");
            m_ground = Mesh.FromFile("data/plane.x", MeshFlags.Managed, aDevice);
            // Preloading the textures at init moves their upload to setup rather than the first
            // frame drawn.
            m_texture.PreLoad();
            m_texture2.PreLoad();

        }

        #region code etc
        /// <summary>
        /// Parameter 0 is the enable toggle added by the base constructor, so these sliders start
        /// at index 1.
        /// </summary>
        public FEffect_ball() {

            m_name = "baller";

            BALL_POS = addParam("pos.x", 0f, -200, 200);
            addParam("pos.y", 0f, -200, 200);
            addParam("pos.z", 10f, -200, 200);

            CAM_POS = addParam("cam.pos.x", 10f, -200, 200);
            addParam("cam.pos.y", 100f, -200, 200);
            addParam("cam.pos.z", 10f, -200, 200);

            FOV = addParam("fov", 90f, 0, 360);


            // The single frame at time 0 copies the defaults, so the ball is drawn from time 0 on
            // only if the enable toggle in it is set.
            addFrame(0, m_paramSet);

            // m_params now refers to the layout array itself, so update skips its copy and setTime
            // writes into these layout objects.
            m_params = m_paramSet;

        }
        #endregion



        float[] ff = new float[3];
        public override void render(Device aDevice) {
            #region applyAndRender


            // Values come from the live parameters that update and setTime filled for the current
            // time.
            m_camPos = getVector3(CAM_POS);
            m_ballPos = getVector3(BALL_POS);

            aDevice.Transform.World = Matrix.Identity;

            aDevice.Transform.View = Matrix.LookAtLH(m_camPos, m_ballPos, new Vector3(0, 0, 1));
            // The field of view is the slider divided by 160 times pi, so the default 90 gives
            // about 1.77 radians; aspect ratio is 1 and the depth range 1 to 1000.
            aDevice.Transform.Projection = Matrix.PerspectiveFovLH((float)(getValue(FOV) / 160 * Math.PI), 1f, 1f, 1000f);
            aDevice.SetTransform(TransformType.Projection, aDevice.Transform.Projection);
            aDevice.SetTransform(TransformType.World, aDevice.Transform.World);
            aDevice.SetTransform(TransformType.View, aDevice.Transform.View);

            #endregion

            #region setshaderStuff

            try {
                // The ball position goes into the ground shader both as its light direction and as
                // its ball position.
                ff[0] = m_ballPos.X;
                ff[1] = m_ballPos.Y;
                ff[2] = m_ballPos.Z;
                m_geffect.SetValue("tex0", m_texture2);
                m_geffect.SetValue("lightDir", ff);
                m_geffect.SetValue("ballPos", ff);
                // The ground gets a combined world, view and projection matrix, while the ball
                // shader below is given them separately.
                m_geffect.SetValue("WorldViewProj", aDevice.GetTransform(TransformType.World) * aDevice.GetTransform(TransformType.View) * aDevice.GetTransform(TransformType.Projection));
                m_geffect.SetValue("time", m_time);
                m_geffect.Technique = "tec0";


                // Begin returns the technique's pass count, and every pass draws the first subset
                // of the mesh between BeginPass and EndPass.
                int numPasses = m_geffect.Begin(0);
                for (int i = 0; i < numPasses; i++) {
                    m_geffect.BeginPass(i);

                    m_ground.DrawSubset(0);

                    m_geffect.EndPass();
                }

                m_geffect.End();
                #endregion

                #region setballstuff

                m_effect.Technique = "HemisphereDiffuseSpecular";
                m_effect.SetValue("World", aDevice.GetTransform(TransformType.World));
                m_effect.SetValue("View", aDevice.GetTransform(TransformType.View));
                m_effect.SetValue("ViewProjection", aDevice.GetTransform(TransformType.View) * aDevice.GetTransform(TransformType.Projection));
                m_effect.SetValue("EnvironmentMap", m_texture);
                aDevice.SetTexture(0, m_texture2);

                m_effect.SetValue("Time", m_time);

                // One array is refilled between calls: it gives DirFromLight (1, -1, 1), then
                // DirFromSky (0, -1, 0), then the camera and ball positions.
                float[] f = new float[3];
                f[0] = f[1] = f[2] = 1.0f;
                f[1] = -1.0f;

                m_effect.SetValue("DirFromLight", f);
                f[0] = f[2] = 0;
                m_effect.SetValue("DirFromSky", f);

                f[0] = m_camPos.X;
                f[1] = m_camPos.Y;
                f[2] = m_camPos.Z;
                m_effect.SetValue("CameraPos", f);

                f[0] = m_ballPos.X;
                f[1] = m_ballPos.Y;
                f[2] = m_ballPos.Z;
                m_effect.SetValue("ballPos", f);
                numPasses = m_effect.Begin(0);
                for (int i = 0; i < numPasses; i++) {
                    m_effect.BeginPass(i);
                    m_mesh.DrawSubset(0);
                    m_effect.EndPass();
                }
                m_effect.End();
            } catch (DirectXException ex) { throw (ex); }
            #endregion

        }


    }
}
