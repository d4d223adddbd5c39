/*
 * Draws 550 randomly placed, randomly coloured vertices as one triangle strip with alpha blending
 * and the depth buffer off, built once in init. It has a single keyframe at time 0, and its update
 * does nothing.
 */
namespace ixrerio
{
	using Microsoft.DirectX;
	using Microsoft.DirectX.Direct3D;
	using System.Drawing;
	using System.Windows.Forms;
	
	class Wierus : FEffect
	{
		private VertexBuffer vb;
		private int numV;
		private PixelShader mShader;
		private Mesh mMesh;
		private Effect mEffect;

		public Wierus()
		{
      m_name = "Wierus";

      // One frame at time 0 holds the base parameter set, and m_params refers to that same set.
      addFrame(0, m_paramSet);
      m_params = m_paramSet;
		}

		public void deviceLost(Device aDevice)
		{
			// Disposes the mesh and clears the reference, so a repeated call does nothing.
			if (mMesh != null)
				mMesh.Dispose();
			mMesh = null;
		}

		public override void init(Device aDevice)
		{
			try
			{
				numV = 550;
				vb = new VertexBuffer(typeof(CustomVertex.PositionColored), numV, aDevice, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);

        GraphicsStream s = vb.Lock(0, 0, LockFlags.None);
        CustomVertex.PositionColored[] verts = new CustomVertex.PositionColored[numV];

        System.Random rnd = new System.Random();

        for (int i = 0; i < numV; i++)
				{
					// Each coordinate is uniform in -7.5 to 7.5.
					verts[i].X = (float)(rnd.NextDouble() - 0.5) * 15;
					verts[i].Y = (float)(rnd.NextDouble() - 0.5) * 15;
					verts[i].Z = (float)(rnd.NextDouble() - 0.5) * 15;
					int o = rnd.Next() % 255;
					// Packs ARGB as random alpha (0 to 254), red o, green (o*o)>>8 and blue o>>1.
					// Example: o=200 gives green 156 and blue 100.
					o = ((rnd.Next() % 255) << 24) + ((o) << 16) + ((o * o >> 8) << 8) + ((o) >> 1);
					verts[i].Color = o;
				}

        s.Write(verts);

				vb.Unlock();
			}
			catch (DirectXException)
			{
        // Any DirectX failure while building the buffer becomes a general exception.
        throw new System.Exception("unable to init Wierus");
			}
		}

		public override void render(Device aDevice)
		{
			try
			{
				aDevice.SetRenderState(RenderStates.Lighting, false);
				aDevice.RenderState.CullMode = Cull.None;

				aDevice.RenderState.AlphaBlendEnable = true;
				aDevice.RenderState.AlphaBlendOperation = BlendOperation.Add;
				// The result is source times source alpha plus destination times destination
				// colour.
				aDevice.RenderState.DestinationBlend = Blend.DestinationColor;
				aDevice.RenderState.SourceBlend = Blend.SourceAlpha;

				aDevice.SetStreamSource(0, vb, 0);
				aDevice.SetTexture(0, null);
				aDevice.VertexFormat = CustomVertex.PositionColored.Format;
				aDevice.RenderState.ShadeMode = ShadeMode.Phong;
				aDevice.RenderState.ZBufferEnable = false;

				// A strip of numV vertices forms numV-2 triangles, here 548.
				aDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, numV - 2);


			}
			catch (DirectXException) { }

		}

		public void update(float aTime)
		{
		}
	}
}
