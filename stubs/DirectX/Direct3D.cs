// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): the device, its state and its
// resources, with only the members that the project calls. A renderer is not rebuilt here: the
// device keeps the state that the code sets so that it can be read back, counts draw calls,
// clears and presents, and draws no pixels; a draw that reads past its vertex buffer is refused.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware = 1 }
    [Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20 }
    public enum SwapEffect { Discard = 1 }
    public enum Format { X8R8G8B8 = 22, A8R8G8B8 = 21 }
    public enum DepthFormat { D16 = 80 }
    public enum Pool { Default = 0, Managed = 1 }
    [Flags] public enum Usage { None = 0, RenderTarget = 1 }
    [Flags] public enum LockFlags { None = 0 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    [Flags] public enum VertexFormats { Position = 0x002, Transformed = 0x004, Diffuse = 0x040, Texture1 = 0x100 }
    public enum PrimitiveType { TriangleStrip = 5 }
    public enum TransformType { View = 2, Projection = 3, World = 256 }
    public enum RenderStates { Lighting = 137, FogColor = 34 }
    public enum Cull { None = 1, Clockwise = 2 }
    public enum ShadeMode { Phong = 3 }
    public enum FogMode { Linear = 3 }
    public enum Blend { SourceAlpha = 5, InvSourceAlpha = 6, DestinationColor = 9 }
    public enum BlendOperation { Add = 1 }
    public enum TextureFilter { Point = 1 }
    public enum MultiSampleType { None = 0 }

    public class PresentParameters
    {
        public bool Windowed;
        public int FullScreenRefreshRateInHz;
        public Format BackBufferFormat;
        public int BackBufferWidth;
        public int BackBufferHeight;
        public SwapEffect SwapEffect;
        public bool EnableAutoDepthStencil;
        public DepthFormat AutoDepthStencilFormat;
    }

    public class Device
    {
#pragma warning disable 0067 // never raised: this device is never lost
        public event EventHandler DeviceReset;
        public event EventHandler DeviceLost;
#pragma warning restore 0067

        public readonly RenderStateManager RenderState = new RenderStateManager();
        public readonly SamplerStateManager[] SamplerState = { new SamplerStateManager() };
        public readonly Transforms Transform;
        public VertexFormats VertexFormat;
        /// <summary>Starts as the automatic one, the size of the back buffer.</summary>
        public Surface DepthStencilSurface;

        internal readonly Dictionary<TransformType, Matrix> transforms = new Dictionary<TransformType, Matrix>();
        internal readonly BaseTexture[] textures = new BaseTexture[8];
        internal readonly List<KeyValuePair<ClearFlags, int>> clears = new List<KeyValuePair<ClearFlags, int>>();
        internal VertexBuffer streamSource;
        internal Surface renderTarget;
        internal int draws, presents;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
        {
            Transform = new Transforms(this);
            renderTarget = new Surface(presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
            DepthStencilSurface = new Surface(presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
        }

        /// <summary>
        /// Only the size is kept; the format, multisampling and discard arguments are ignored,
        /// while the real device builds the surface they describe.
        /// </summary>
        public Surface CreateDepthStencilSurface(int width, int height, DepthFormat format, MultiSampleType multiSample, int multiSampleQuality, bool discard)
        {
            return new Surface(width, height);
        }

        /// <summary>
        /// Only Lighting is stored and every other state passed here is dropped, while the real
        /// device applies whichever state is named.
        /// </summary>
        public void SetRenderState(RenderStates state, bool value)
        {
            if (state == RenderStates.Lighting)
                RenderState.Lighting = value;
        }

        /// <summary>
        /// Likewise, only FogColor is kept among the integer states.
        /// </summary>
        public void SetRenderState(RenderStates state, int value)
        {
            if (state == RenderStates.FogColor)
                RenderState.FogColor = value;
        }

        public void SetTransform(TransformType state, Matrix matrix) { transforms[state] = matrix; }

        public Matrix GetTransform(TransformType state)
        {
            Matrix m;
            return transforms.TryGetValue(state, out m) ? m : Matrix.Identity;
        }

        public void SetTexture(int stage, BaseTexture texture) { textures[stage] = texture; }
        /// <summary>
        /// The stream number and byte offset are ignored, and the whole buffer counts as bound from
        /// vertex 0, which DrawPrimitives checks against.
        /// </summary>
        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { streamSource = streamData; }
        public Surface GetRenderTarget(int renderTargetIndex) { return renderTarget; }
        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { this.renderTarget = renderTarget; }

        /// <summary>
        /// Nothing is cleared: the flags and colour are only recorded and the depth and stencil
        /// values are dropped, while the real device fills the targets.
        /// </summary>
        public void Clear(ClearFlags flags, int color, float zdepth, int stencil)
        {
            clears.Add(new KeyValuePair<ClearFlags, int>(flags, color));
        }

        public void BeginScene() { }
        public void EndScene() { }
        /// <summary>A strip of n triangles reads n + 2 vertices; a draw past the bound buffer is refused.</summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
            if (startVertex + primitiveCount + 2 > streamSource.data.Length)
                throw new DirectXException("Error in the application: the draw reads past the vertex buffer");
            draws++;
        }
        /// <summary>
        /// Only counts the call; unlike the real device, nothing reaches the window.
        /// </summary>
        public void Present() { presents++; }
    }

    public class RenderStateManager
    {
        public bool ZBufferEnable, ZBufferWriteEnable, FogEnable, RangeFogEnable, Lighting;
        public bool AlphaTestEnable, AlphaBlendEnable;
        public float FogStart, FogEnd;
        public int FogColor, BlendFactorColor;
        public FogMode FogTableMode;
        public Blend AlphaSourceBlend, AlphaDestinationBlend, SourceBlend, DestinationBlend;
        public BlendOperation AlphaBlendOperation, BlendOperation;
        public Cull CullMode;
        public ShadeMode ShadeMode;
    }

    public class SamplerStateManager
    {
        public TextureFilter MinFilter, MagFilter;
    }

    /// <summary>Transform.World/View/Projection, kept in the same store as SetTransform.</summary>
    public class Transforms
    {
        private readonly Device m_device;

        internal Transforms(Device device) { m_device = device; }

        public Matrix World
        {
            get { return m_device.GetTransform(TransformType.World); }
            set { m_device.SetTransform(TransformType.World, value); }
        }
        public Matrix View
        {
            get { return m_device.GetTransform(TransformType.View); }
            set { m_device.SetTransform(TransformType.View, value); }
        }
        public Matrix Projection
        {
            get { return m_device.GetTransform(TransformType.Projection); }
            set { m_device.SetTransform(TransformType.Projection, value); }
        }
    }

    public struct SurfaceDescription
    {
        public int Width, Height;
    }

    public class Surface : IDisposable
    {
        private SurfaceDescription m_desc;

        internal Surface(int width, int height)
        {
            m_desc.Width = width;
            m_desc.Height = height;
        }

        public SurfaceDescription Description { get { return m_desc; } }
        public void Dispose() { }
    }

    public class BaseTexture : IDisposable
    {
        public void PreLoad() { }
        public void Dispose() { }
    }

    public class Texture : BaseTexture
    {
        private readonly Surface m_surface;

        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
        {
            m_surface = new Surface(width, height);
        }

        /// <summary>
        /// The level is ignored and every level gives the same full-size surface, while in a real
        /// texture each lower mip level is smaller.
        /// </summary>
        public Surface GetSurfaceLevel(int level) { return m_surface; }
    }

    public class CubeTexture : BaseTexture
    {
    }

    public class PixelShader
    {
    }

    public class VertexBuffer
    {
        internal Array data;
        private Array m_locked;
        private int m_lockOffset;

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
            data = Array.CreateInstance(typeVertexType, numVerts);
        }

        /// <summary>Hands back a copy of the vertices; Unlock keeps what was written to it.</summary>
        public Array Lock(int offsetToLock, Type typeVertex, LockFlags flags, int numVerts)
        {
            m_lockOffset = offsetToLock;
            m_locked = Array.CreateInstance(typeVertex, numVerts);
            Array.Copy(data, offsetToLock, m_locked, 0, numVerts);
            return m_locked;
        }

        /// <summary>Locks the whole buffer: the project only asks for size 0, which means that.</summary>
        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
        {
            return new GraphicsStream(Lock(0, data.GetType().GetElementType(), flags, data.Length));
        }

        public void Unlock()
        {
            if (m_locked != null)
                Array.Copy(m_locked, 0, data, m_lockOffset, m_locked.Length);
            m_locked = null;
        }
    }

    public class GraphicsStream
    {
        private readonly Array m_target;
        private int m_position;

        internal GraphicsStream(Array target) { m_target = target; }

        public void Write(Array value)
        {
            Array.Copy(value, 0, m_target, m_position, value.Length);
            m_position += value.Length;
        }
    }

    public class CustomVertex
    {
        public struct TransformedTextured
        {
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Texture1;
            public float X, Y, Z, Rhw, Tu, Tv;
        }

        public struct PositionColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
            public float X, Y, Z;
            public int Color;
        }
    }
}
