// Stand-in for the FMOD Ex C# wrapper (namespace FMOD, beside src/FMOD/ENUMS.cs), with only the
// members that the project calls and the types that ENUMS.cs names. It drives no sound device:
// createSound opens the file for real (NVorbis reads the Ogg Vorbis stream and its length), and
// each channel keeps its paused state and position. No sound is sent anywhere.
using System;
using System.IO;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_FILE_NOTFOUND,
        ERR_FORMAT,
    }

    [Flags]
    public enum MODE : uint
    {
        LOOP_OFF = 0x00000001,
        _3D      = 0x00000010,
        SOFTWARE = 0x00000040,
    }

    public enum TIMEUNIT
    {
        MS = 0x00000001,
    }

    public class VERSION
    {
        public const int number = 0x00040000;
    }

    /// <summary>Named by the DSP callbacks of ENUMS.cs; the project makes none.</summary>
    public class DSP
    {
    }

    public class Error
    {
        public static string String(RESULT errcode)
        {
            switch (errcode)
            {
                case RESULT.OK: return "No errors.";
                case RESULT.ERR_FILE_NOTFOUND: return "File not found.";
                case RESULT.ERR_FORMAT: return "Unsupported file or audio format.";
            }
            return "Unknown error.";
        }
    }

    public class Factory
    {
        public static RESULT System_Create(ref System system)
        {
            system = new System();
            return RESULT.OK;
        }
    }

    public class System
    {
        public RESULT getVersion(ref uint version)
        {
            version = (uint)VERSION.number;
            return RESULT.OK;
        }

        public RESULT init(int maxchannels, INITFLAG flags, IntPtr extradriverdata) { return RESULT.OK; }
        public RESULT close() { return RESULT.OK; }
        public RESULT release() { return RESULT.OK; }

        /// <summary>Opens an Ogg Vorbis file and takes its length from the stream itself.</summary>
        public RESULT createSound(string name, MODE mode, ref Sound sound)
        {
            if (!File.Exists(name))
                return RESULT.ERR_FILE_NOTFOUND;
            try
            {
                using (NVorbis.VorbisReader reader = new NVorbis.VorbisReader(name))
                    sound = new Sound((uint)reader.TotalTime.TotalMilliseconds);
            }
            catch (Exception)
            {
                return RESULT.ERR_FORMAT;
            }
            return RESULT.OK;
        }

        public RESULT playSound(CHANNELINDEX channelid, Sound sound, bool paused, ref Channel channel)
        {
            channel = new Channel();
            channel.paused = paused;
            return RESULT.OK;
        }
    }

    public class Sound
    {
        private readonly uint m_lengthMs;

        internal Sound(uint lengthMs) { m_lengthMs = lengthMs; }

        public RESULT getLength(ref uint length, TIMEUNIT lengthtype)
        {
            length = m_lengthMs;
            return RESULT.OK;
        }

        public RESULT release() { return RESULT.OK; }
    }

    public class Channel
    {
        internal bool paused;
        internal uint positionMs;

        public RESULT getPaused(ref bool paused)
        {
            paused = this.paused;
            return RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            this.paused = paused;
            return RESULT.OK;
        }

        public RESULT setPosition(uint position, TIMEUNIT postype)
        {
            positionMs = position;
            return RESULT.OK;
        }
    }
}
