/*
 * Registers a "Bolo" effect with a display name, an enabled flag and two numeric settings, count
 * and water, while its init and render draw nothing.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ixrerio
{
    class FEffectBolo : FEffect
    {
        public FEffectBolo()
        {
            m_name = "Bolo";
            addParam("name", "FEffect Bolo");
            addParam("enabled", true);
            addParam("count", 100);
            addParam("water", 100);
        }

        public override void render(Microsoft.DirectX.Direct3D.Device aDevice)
        {
        }

        public override void init(Microsoft.DirectX.Direct3D.Device aDevice)
        {
        }
    }
}
