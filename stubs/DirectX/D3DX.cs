// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D, the D3DX part): meshes, effects and
// texture loading, with only the members that the project calls. The loaders check that the file
// exists and throw a DirectXException when it does not; nothing is parsed or drawn. An effect
// keeps its technique and every value set by name; a mesh counts its draws on its device.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.DirectX.Direct3D
{
    [System.Flags]
    public enum ShaderFlags
    {
        NotCloneable = 0x800,
        ForceVertexShaderSoftwareNoOptimizations = 0x40,
        ForcePixelShaderSoftwareNoOptimizations = 0x80,
    }

    [System.Flags]
    public enum MeshFlags { Managed = 0x220 }

    internal static class FileCheck
    {
        public static void Exists(string file)
        {
            if (!File.Exists(file))
                throw new DirectXException("Error in the application: file not found: " + file);
        }
    }

    public class Mesh : System.IDisposable
    {
        private readonly Device m_device;

        private Mesh(Device device) { m_device = device; }

        public static Mesh FromFile(string filename, MeshFlags options, Device device)
        {
            FileCheck.Exists(filename);
            return new Mesh(device);
        }

        public void DrawSubset(int attributeID) { m_device.draws++; }
        public void Dispose() { }
    }

    public class Effect : System.IDisposable
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public string Technique;

        public static Effect FromFile(Device device, string sourceDataFile, object includeFile, string skipConstants, ShaderFlags flags, object pool)
        {
            FileCheck.Exists(sourceDataFile);
            return new Effect();
        }

        public void SetValue(string parameter, BaseTexture texture) { values[parameter] = texture; }
        public void SetValue(string parameter, float[] data) { values[parameter] = (float[])data.Clone(); }
        public void SetValue(string parameter, Matrix matrix) { values[parameter] = matrix; }
        public void SetValue(string parameter, float data) { values[parameter] = data; }

        /// <summary>Answers one pass for every technique.</summary>
        public int Begin(int flags) { return 1; }
        public void BeginPass(int pass) { }
        public void EndPass() { }
        public void End() { }
        public void Dispose() { }
    }

    public static class TextureLoader
    {
        public static Texture FromFile(Device device, string srcFile)
        {
            FileCheck.Exists(srcFile);
            return new Texture(device, 0, 0, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
        }

        public static CubeTexture FromCubeFile(Device device, string srcFile)
        {
            FileCheck.Exists(srcFile);
            return new CubeTexture();
        }
    }
}
