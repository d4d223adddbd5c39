/*
 * Sets the device's world, view and projection transforms from a set of camera parameters. The
 * constructor registers position, target, up vector and field of view with their ranges, then
 * stores the set as the frame at time 0. Each render call reads the current values and pushes all
 * three matrices to the device.
 */
using System;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ixrerio
{
    class FEffect_camera : FEffect
    {

        /// <summary>
        /// Each field holds the index returned by addParam. Only the .x indexes are passed to
        /// getVector3, which relies on .y and .z being registered right after them.
        /// </summary>
        private int POS_X;
        private int POS_Y;
        private int POS_Z;
        private int TGT_X;
        private int TGT_Y;
        private int TGT_Z;
        private int UP_X;
        private int UP_Y;
        private int UP_Z;
        private int FOV;

        public override void init(Device aDevice)
        { }

        public FEffect_camera() 
        {
            m_name = "camera";

            POS_X = addParam("position.x",  20, -100, 100);
            POS_Y = addParam("position.y", -70, -100, 100);
            POS_Z = addParam("position.z",   0, -100, 100);

            TGT_X = addParam("target.x", 0, -1000, 1000);
            TGT_Y = addParam("target.y", 0, -1000, 1000);
            TGT_Z = addParam("target.z", 0, -1000, 1000);

            UP_X = addParam("up.x", 0, -1, 1);
            UP_Y = addParam("up.y", 1, -1, 1);
            UP_Z = addParam("up.z", 0, -1, 1);

            FOV = addParam("fov", 90, 0, 360);

            addFrame(0, m_paramSet);
            m_params = m_paramSet;
        }

        public override void render(Device aDevice)
        {
            aDevice.Transform.World = Matrix.Identity;

            aDevice.Transform.View = Matrix.LookAtLH(getVector3(POS_X),
              getVector3(TGT_X),
              getVector3(UP_X));
            // The default fov of 90 becomes 90/160·π ≈ 1.77 radians. The aspect ratio is fixed at
            // 1, with the near plane at 1 and the far plane at 1000.
            aDevice.Transform.Projection = Matrix.PerspectiveFovLH(
              (float)(getValue(FOV) / 160.0 * Math.PI)
              , 1, 1, 1000);
            aDevice.SetTransform(TransformType.Projection, aDevice.Transform.Projection);
           aDevice.SetTransform(TransformType.World, aDevice.Transform.World);
            aDevice.SetTransform(TransformType.View, aDevice.Transform.View);
        }
    }
}
