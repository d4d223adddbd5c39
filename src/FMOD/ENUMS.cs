using System;

namespace FMOD
{
    #region enums
    /**
    @ingroup enums
    */
    public enum CAPS
    {
        /// <summary>
        /// Values are single bits, so capabilities combine with bitwise OR and are tested with AND.
        /// </summary>
        NONE                 = 0,           /* Device has no special capabilities. */
        HARDWARE             = 1,           /* Device supports hardware mixing. */
        HARDWARE_EMULATED    = 2,           /* Device supports FMOD's lowest latency settings.  Use System::setDSPBufferSize to set this.  FMOD_DSOUND only. */
        OUTPUT_MULTICHANNEL  = 4,           /* Device can do multichannel output, ie greater than 2 channels. */
        OUTPUT_FORMAT_PCM8   = 8,           /* Device can output to 8bit integer PCM */
        OUTPUT_FORMAT_PCM16  = 0x00000010,  /* Device can output to 16bit integer PCM */
        OUTPUT_FORMAT_PCM24  = 0x00000020,  /* Device can output to 24bit integer PCM */
        OUTPUT_FORMAT_PCM32  = 0x00000040,  /* Device can output to 32bit integer PCM */
        OUTPUT_FORMAT_PCMFLOAT = 0x00000080,/* Device can output to 32bit floating point PCM */
        REVERB_EAX2          = 0x00000100,  /* Device supports FMOD's EAX2 reverb emulation via System::setReverbAmbientProperties.  FMOD_DSOUND only. */
        REVERB_EAX3          = 0x00000200,  /* Device supports FMOD's EAX3 reverb emulation via System::setReverbAmbientProperties.  FMOD_DSOUND only. */
        REVERB_EAX4          = 0x00000400,  /* Device supports FMOD's EAX4 reverb emulation via System::setReverbAmbientProperties.  FMOD_DSOUND only. */
        REVERB_I3DL2         = 0x00000800,  /* Device supports FMOD's I3DL2 reverb emulation via System::setReverbAmbientProperties.  FMOD_DSOUND only. */
        REVERB_LIMITED       = 0x00001000,  /* Device supports FMOD's I3DL2 reverb via System::setReverbProperties, but does not support all parameters. XBox, GameCube. */
    }

    /*
	    @ingroup structs
	    This structure is used with System::getCDToc / System::setCDToc.
    */
    public struct CDTOC
    {
        public int          numtracks;
        /// <summary>
        /// Each array is marshalled inline as exactly 100 ints, matching the fixed native table
        /// size.
        /// </summary>
        [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=100)]
        public int [] min;
        [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=100)]
        public int [] sec;
        [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=100)]
        public int [] frame;
    }

    /**
    @ingroup enums
    */
    public enum CHANNELINDEX
    {
        /// <summary>
        /// Negative values cannot collide with a real channel index, which starts at 0.
        /// </summary>
        FREE  = -1,    /*  Use next free channel. */
        REUSE = -2,    /*  Use channel handle that was passed in. */
    }

    /// <summary> Callback for %FMOD channel events such as the end of a sound playing, or a virtual voice swapping from real to virtual.  </summary>
    /// <param name="channelraw"> Handle to the channel the callback was called from.</param>
    /// <param name="type">Type of callback.</param>
    /// <param name="command">Command specific to the callback type.</param> 
    /// <param name="commanddata1">Data specific to the callback type.</param> 
    /// <param name="commanddata2">Data specific to the callback type.</param> 
    public delegate RESULT CHANNEL_CALLBACK(IntPtr channelraw, CHANNEL_CALLBACKTYPE type, int command, uint commanddata1, uint commanddata2);

    /**
    @ingroup enums
    System::setCallback
    Channel::setCallback
    */
    public enum CHANNEL_CALLBACKTYPE
    {
        /// <summary>
        /// MAX is the count of callback types (3), not a callback type.
        /// </summary>
        END = 0,            /* Called when a sound ends. */
        VIRTUALVOICE,       /* Called when a voice is swapped out or swapped in. */
        SYNCPOINT,          /* Called when a syncpoint is encountered.  Can be from wav file markers. */
        MAX,                /* Maximum number of callback types supported. */
    }

    /// <summary> DSP Chorus parameter values.  </summary>
    /// <remarks>Used with DSP::setParameter / DSP::getParameter.</remarks>
    public enum DSP_CHORUS
    {
        DRYMIX       = 0,    /* Dry Mix:        0.00 to 1.00. Default = 0.50 */
        WETMIX1      = 1,    /* Wet Mix 1:      0.00 to 1.00. Default = 0.25 */
        WETMIX2      = 2,    /* Wet Mix 2:      0.00 to 1.00. Default = 0.25 */
        WETMIX3      = 3,    /* Wet Mix 3:      0.00 to 1.00. Default = 0.25 */
        DELAY        = 4,    /* Chorus Delay:   0.00 to 1.00. Default = 40.0 ms */
        RATE         = 5,    /* Chorus Rate:    0.00 to 20.0. Default = 0.8 hz */
        DEPTH        = 6,    /* Chorus Depth:   0.00 to 1.00. Default = 0.03 */
        FEEDBACK     = 7,    /* Chorus Feedback:     0.00 to 0.90. Default = 0.0 (%) */
    }

    /// <summary>
    /// Delegates handed to native code must stay referenced while registered, or the garbage
    /// collector can reclaim them.
    /// </summary>
    public delegate RESULT DSP_CREATECALLBACK(ref DSP dsp);
    public delegate RESULT DSP_RELEASECALLBACK(ref DSP dsp);
    public delegate RESULT DSP_RESETCALLBACK(ref DSP dsp);
    public delegate RESULT DSP_READCALLBACK(ref DSP dsp, IntPtr inbuffer, IntPtr outbuffer, uint length, int inchannels, int outchannels);
    public delegate RESULT DSP_SETPOSITIONCALLBACK(ref DSP dsp, uint seeklen);
    public delegate RESULT DSP_SETPARAMCALLBACK(ref DSP dsp, int index, float val);
    public delegate RESULT DSP_GETPARAMCALLBACK(ref DSP dsp, int index, ref float val, global::System.Text.StringBuilder valuestr);
    public delegate RESULT DSP_DIALOGCALLBACK(ref DSP dsp, IntPtr hwnd, bool show);
  

    /// <summary>
    /// Field order mirrors the native structure layout and must not be changed for marshalling.
    /// </summary>
    public struct DSP_DESCRIPTION
    {
		    public string               name;                                   /* [in]     Name of DSP module. */
		    /// <summary>
		    /// 8.8 fixed point is the value times 256. Example: 0x0180 is 1.5.
		    /// </summary>
		    public uint                 version;                                /* [in]     Plugin writer's version.  8.8 fixed point.*/
		    /// <summary>
		    /// 0 processes whatever channel count is in the buffer. A positive value can force a
		    /// count.
		    /// </summary>
		    public int                  channels;                               /* [in/out] Number of channels.  Use 0 to process whatever number of channels is currently in the buffer.  >0 to potentially force the DSP unit to a certain number of channels. */
            private DSP_CREATECALLBACK  create;                                 /* [in]     Create/setup callback. */
            private DSP_RELEASECALLBACK release;                                /* [in]     Release callback. */
            private DSP_RESETCALLBACK   reset;                                  /* [in]     Reset callback. */
            private DSP_READCALLBACK    read;                                   /* [in]     Read callback. */
            private DSP_SETPOSITIONCALLBACK setposition;                        /* [in]     Position callback. */
    public int                  numparameters;                          /* [in]     Number of parameters used in this filter. */	
            private DSP_PARAMETERDESC[] paramdesc;                          	/* [in]     Parameter descriptions. */
            private DSP_SETPARAMCALLBACK setparameter;							/* [in]     Callback to implement DSP::setParameter. */
            private DSP_GETPARAMCALLBACK getparameter;							/* [in]     Callback to implement DSP::getParameter. */
            private DSP_DIALOGCALLBACK  config;                                 /* [in]     Callback to implement DSP::showConfigDialog. */
    public int                  configwidth;                            /* [in]     Width in pixels for config dialog. */
    public int                  configheight;                           /* [in]     Height in pixels for config dialog. */
    /// <summary>
    /// Pass IntPtr.Zero to ignore.
    /// </summary>
    public IntPtr               userdata;                               /* [in]     Optional. Specify 0 to ignore. */
    }	
        /// <summary> DSP Distortion parameter values.  </summary>
    /// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
    /// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.</remarks>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_DISTORTION
    {
	    LEVEL 		= 0,			/* 0.00 to 1.00.  Default = 0.5.  */
    }

    /// <summary> DSP Echo parameter values.  </summary>
    /// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
    /// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.</remarks>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_ECHO
    {
	    DELAY 			= 0,			/* 10ms to 5000ms. Default = 500. */
		DECAYRATIO		= 1,			/* 0 to 1.      Default = 0.  */
	    /// <summary>
	    /// 0 means the same as FMOD_MAX_CHANNEL_WIDTH.
	    /// </summary>
	    MAXCHANNELS		= 2,			/* 0 to 16.     Default = 0.  0 = same as FMOD_MAX_CHANNEL_WIDTH. */
	    DRYMIX 			= 3,			/* 0.00 to 1.00. Default = 0.25. */
	    WETMIX 			= 4,			/* 0.00 to 1.00. Default = 0.10. */
    }

    /*
	    FFT window types
    */
    public enum DSP_FFT_WINDOW
    {
	    /// <summary>
	    /// N is the window length and n the sample index within it.
	    /// </summary>
	    RECT,			/* w[n] = 1.0                                                                         */
	    TRIANGLE,		/* w[n] = TRI(2n/N)                                                                   */
	    HAMMING,		/* w[n] = 0.54 - (0.46 * COS(n/N) )                                                   */
	    HANNING,		/* w[n] = 0.50 * (1.0 - COS(n/N) )                                                    */
	    BLACKMAN,		/* w[n] = 0.42 - (0.5 * COS(n/N) ) + (0.08 * COS(2.0 * n/N)                           */
	    BLACKMANHARRIS,	/* w[n] = 0.35875 - (0.48829 * COS(1.0 * n/N)) + (0.14128 * COS(2.0 * n/N)) - (0.01168 * COS(3.0 * n/N)) */
	    /// <summary>
	    /// MAX is the count of window types (6), not a window.
	    /// </summary>
	    MAX,			/* maximum number of windows supported. */
    }


        /// <summary> DSP Flange parameter values.  </summary>
        /// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
        /// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.</remarks>
        /// <seealso cref="DSP.SetParameter"/>
        /// <seealso cref="DSP.GetParameter"/>
        public enum DSP_FLANGE
    {
	    DRYMIX 			= 0,			/* 0.00 to 1.00. Default = 0.45. */
	    WETMIX 			= 1,			/* 0.00 to 1.00. Default = 0.55. */
	    DEPTH			= 2,			/* 0.01 to 1.00. Default = 1.0. */
	    RATE 			= 3,			/* 0.00 to 20.0. Default = 0.1. */
    }

    /// <summary> DSP Highpass parameter values.</summary>
    /// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
    /// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.</remarks>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_HIGHPASS
    {
	    CUTOFF 			= 0,			/* 1 to 22000. Default = 5000. */
	    RESONANCE 		= 1,
    }

    /// <summary> DSP IT Echo parameters.  </summary>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_ITECHO
    {
	    WETDRYMIX		= 0,
	    FEEDBACK 		= 1,
	    LEFTDELAY 		= 2,
	    RIGHTDELAY 		= 3,
	    PANDELAY	 	= 4,
    }


    /// <summary> DSP IT lowpass parameters.  </summary>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_ITLOWPASS
    {
	    CUTOFF 		    = 0,
	    RESONANCE 	    = 1,
    }

    /// <summary> DSP Lowpass parameter values.</summary>
    /// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
    /// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.</remarks>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_LOWPASS
    {
	    CUTOFF 			= 0,			/* 1 to 22000. Default = 5000. */
	    RESONANCE 		= 1,
    }

    public enum DSP_NORMALIZE
    {
	    FADETIME		= 0,
	    THRESHHOLD 		= 1,
	    MAXAMP 			= 2,
    }

    /// <summary> DSP Oscillator parameter values.  </summary>
    /// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
    /// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.</remarks>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_OSCILLATOR
    {
	    /// <summary>
	    /// The shape is passed as a numeric parameter value from 0 to 5.
	    /// </summary>
	    TYPE 			= 0,			/* 0 = sine, 1 = square, 2 = sawup, 3 = sawdown, 4 = triangle, 5 = noise.  Default = sine. */
	    RATE 			= 1,			/* rate is in hz.  0.1 to 22000.0.  Default = 220.0. */
    }

    /// <summary> DSP Parametric Equalizer parameter values.  </summary>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_PARAMEQ
    {
	    CENTER 			= 0,			/* 20.0 to 22000.0.  Default = 8000.0. */
	    BANDWIDTH 		= 1,			/* 0.2 to 5.0.  Default = 1.0. */
	    GAIN 			= 2,			/* 0.05 to 3.0.  Default = 1.0. */
    }

	/// <summary> DSP parameter datatype. </summary>
	public struct DSP_PARAMETERDESC
	{
	    public float min;
	    public float max;
        public float defaultval;
        public string name;
        public string label;
        public string description;
    }

    /// <summary> DSP PitchShift parameter values.  </summary>
    /// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
    /// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.<br/>
    /// PitchShift is a DSP enigine that shifts the pitch of a signal independently from its duration.
    /// there is a tradeoff between sound quality and CPU usage, the lower the FFT window size setting
    /// the better the performance but the poorer the sound quality. For the best sound quality
    /// set FFT size to 1024 and overlap to 4.</remarks>
    /// <seealso cref="DSP.SetParameter"/>
    /// <seealso cref="DSP.GetParameter"/>
    public enum DSP_PITCHSHIFT
    {
	    /// <summary>
	    /// This is a frequency ratio: 2.0 doubles the pitch (one octave up) and 0.5 halves it.
	    /// </summary>
	    PITCH			= 0,			/* Pitch value between 0.5 to 2.0 Default = 1.0. 0.5 = one octave down, 2.0 = one octave up. 1.0 does not change the pitch. */
	    /// <summary>
	    /// Must be a power of 2, such as 256, 1024 or 4096.
	    /// </summary>
	    FFTSIZE			= 1,			/* FFT window size, reasonable values are between 256 and 4096. 1024 is recommended for voice and 4096 for music, must be a power of 2. Default = 1024 */
	    OVERLAP			= 2,			/* Window overlap. Range is 1 to 32, we recommend 4. Must be a power of 2. */
	    MAXCHANNELS		= 3,			/* 0 = same as FMOD_MAX_CHANNEL_WIDTH, 1 = mono, 2 = stereo etc. */
    }

    /// <summary> DSP resampler types.  </summary>
    public enum DSP_RESAMPLER
    {
        NOINTERP = 0,  /* No resampling.  Fastest. Sounds stepped.  */
        LINEAR   = 1,  /* Linear interpolation.  Fast. Slight filtering, sounds ok.  */
        CUBIC    = 2,
        SPLINE   = 3,
        /// <summary>
        /// MAX is the count of resampler methods, not a method.
        /// </summary>
        MAX      = 4,  /* Maximum number of resample methods supported. */
    }

	/// <summary> DSP Reverb parameter values.  </summary>
	/// <remarks>Used with DSP::setParameter / DSP::getParameter.<br/>
	/// Please look at the description of DSP callbacks in DSP::setParameter for the values and ranges in parameters.</remarks>
	/// <seealso cref="DSP.SetParameter"/>
	/// <seealso cref="DSP.GetParameter"/>
	public enum DSP_REVERB
	{
		/// <summary>
		/// Keep within 0.0 to 1.0, since larger values can cause instability or denormals.
		/// </summary>
		ROOMSIZE 		= 0,			/* 0.0 to 1.0.  Values above 1.0 may work but may cause instability or denormalized values which will max out the CPU */
		DAMP 			= 1,			/* 0.0 to 1.0 */
		WETMIX 			= 2,			/* 0.0 to 1.0 */
		DRYMIX 			= 3,			/* 0.0 to 1.0 */
		WIDTH 			= 4,			/* 0.0 to 1.0 */
		MODE 			= 5,			/* 0 = normal, 1 = freeze */
	}

    /// <summary> DSP types.  </summary>
    /// <remarks>Used to determine the default parameters and functionality for each type of built in DSP effect.</remarks>
    public enum DSP_TYPE
    {
        /// <summary>
        /// Implicit values run from 0 in declaration order, UNKNOWN = 0 to WINAMPPLUGIN = 15.
        /// Inserting or reordering members shifts every later value away from the native one.
        /// </summary>
        UNKNOWN,                /* 3.00   | This unit was created via a non FMOD plugin so has an unknown purpose. */
        MIXER,                  /* 3.00   | This unit does nothing but take inputs and mix them together then feed the result to the soundcard unit. */
        OSCILLATOR,             /*        | This unit generates sine/square/saw/triangle or noise tones. */
        LOWPASS,                /*        | This unit filters sound using a high quality, resonant lowpass filter algorithm but consumes more CPU time. */
        ITLOWPASS,              /*        | This unit filters sound using a resonant lowpass filter algorithm that is used in Impulse Tracker, but with limited cutoff range (0 to 8060hz). */
        HIGHPASS,               /*        | This unit filters sound using a resonant highpass filter algorithm. */
        ECHO,                   /*        | This unit produces an echo on the sound and fades out at the desired rate. */
        FLANGE,                 /*        | This unit produces a flange effect on the sound. */
        DISTORTION,             /*        | This unit distorts the sound. */
        NORMALIZE,              /*        | This unit normalizes or amplifies the sound to a certain level. */
        PARAMEQ,                /*        | This unit attenuates or amplifies a selected frequency range. */
        PITCHSHIFT,             /*        | This unit bends the pitch of a sound without changing the speed of playback. */
        CHORUS,                 /*        | This unit produces a chorus effect on the sound. */
        REVERB,                 /*        | This unit produces a reverb effect on the sound. */
        VSTPLUGIN,              /* 3.03   | This unit allows the use of Steinberg VST plugins */
        WINAMPPLUGIN,               /* 3.04   | This unit allows the use of Winamp plugins */
    }

    /// <summary> User callback for file open. </summary>
    /// <remarks>Specify a function of this type to be given to System::setFileSystem</remarks>
    /// <param name="name">Name of file.</param>
    /// <param name="unicode">True if filename is a unicode format string.</param>
    /// <param name="filesize">Pointer to an unsigned int that will receive the file size information.</param>
    /// <param name="handle">Pointer to a handle that will receive a handle for use in the other callbacks.</param>
    /// <param name="userdata">userdata value that was passed to system::setFileSystem</param>
    /// <seealso cref="FILE_CLOSECALLBACK"/>
    /// <seealso cref="FILE_READCALLBACK"/>
    /// <seealso cref="FILE_SEEKCALLBACK"/>
    public delegate RESULT FILE_OPENCALLBACK(string name, int unicode, ref uint filesize, ref IntPtr handle, ref IntPtr userdata);

    /// <summary> User callback for file close. </summary>
    /// <remarks>Specify a function of this type to be given to System::setFileSystem</remarks>
    /// <param name="handle">Handle of the file that is being closed, from the FMOD_OPENCALLBCK</param>
    /// <param name="userdata">Userdata of the file that is being closed, from the FMOD_OPENCALLBCK</param>
    /// <seealso cref="FILE_OPENCALLBACK"/>
    /// <seealso cref="FILE_READCALLBACK"/>
    /// <seealso cref="FILE_SEEKCALLBACK"/>
    public delegate RESULT FILE_CLOSECALLBACK(IntPtr handle, IntPtr userdata);

    /// <summary> User callback for file read. </summary>
    /// <remarks>Specify a function of this type to be given to System::setFileSystem</remarks>
    /// <param name="handle">Handle of the file that is being read, from the FMOD_OPENCALLBCK.</param>
    /// <param name="buffer">Buffer to read data into.</param>
    /// <param name="sizebytes">Number of bytes to read from the file.</param>
    /// <param name="bytesread">Pointer to a variable to receive the number of bytes read. Set less than 'sizebytes' to signify end of file.</param>
    /// <param name="userdata">Userdata of the file that is being read, from the FMOD_OPENCALLBCK</param>
    /// <seealso cref="FILE_OPENCALLBACK"/>
    /// <seealso cref="FILE_CLOSECALLBACK"/>
    /// <seealso cref="FILE_SEEKCALLBACK"/>    
    public delegate RESULT FILE_READCALLBACK(IntPtr handle, IntPtr buffer, uint sizebytes, ref uint bytesread, IntPtr userdata);

    /// <summary> User callback for file seek. </summary>
    /// <remarks>Specify a function of this type to be given to System::setFileSystem</remarks>
    /// <param name="handle">Handle of the file that is being seeked, from the FMOD_OPENCALLBCK.</param>
    /// <param name="pos">Position in the file that the read pointer should be set to.</param>  
    /// <param name="userdata">Userdata of the file that is being read, from the FMOD_OPENCALLBCK</param>
    /// <seealso cref="FILE_OPENCALLBACK"/>
    /// <seealso cref="FILE_CLOSECALLBACK"/>
    /// <seealso cref="FILE_READCALLBACK"/>    
    public delegate RESULT FILE_SEEKCALLBACK(IntPtr handle, int pos, IntPtr userdata);

    /**
    @ingroup enums
    */
    public enum INITFLAG
    {
        /// <summary>
        /// Bit flags combined with OR. Platform-specific flags occupy separate bit ranges from the
        /// general ones.
        /// </summary>
        NORMAL               = 0,          /* All platforms - Initialize normally */
        STREAM_FROM_UPDATE   = 0x1,        /* All platforms - No stream thread is created internally.  Streams are driven from System::update.  Mainly used with non-realtime outputs. */
        _3D_RIGHTHANDED      = 0x2,        /* All platforms - FMOD will treat +X as right, +Y as up and +Z as backwards (towards you). */
        DISABLESOFTWARE      = 0x4,        /* All platforms - Disable software mixer to 'save' some CPU time. */
        DSOUND_HRTFNONE      = 0x00000200, /* Win32/Win64 only - disable hardware 3D sound HRTF effect. */
        DSOUND_HRTFLIGHT     = 0x00000400, /* Win32/Win64 only - use a slight HRTF effect. */
        DSOUND_HRTFFULL      = 0x00000800, /* Win32/Win64 only - full HRTF effect for 3D hardware sounds. */
        PS2_DISABLECORE0REVERB = 0x00010000,/* PS2 only - Disable reverb on CORE 0 to regain SRAM. */
        PS2_DISABLECORE1REVERB = 0x00020000,/* PS2 only - Disable reverb on CORE 1 to regain SRAM. */
        XBOX_REMOVEHEADROOM      = 0x00100000,/* XBox only - Removes the default headroom. */
    }

    /*
	    @ingroup enums
	*/
    public enum OPENSTATE
    {
        /// <summary>
        /// Implicit values from 0 (READY) to 4 (BUFFERING) must match the native order.
        /// </summary>
        READY,              /* Opened and ready to play */
        LOADING,            /* Loading to memory... If user calls Sound::getOpenState with non blocking sounds, it will return this value until fully open. */
        ERROR,              /* Failed to open - file not found, out of memory etc.  See return value of Sound::getOpenState for what happened. */
        CONNECTING,         /* Connecting to remote host (internet sounds only) */
        BUFFERING,          /* Buffering data */
    }


    /**
    @ingroup enums
    */
    public enum OUTPUTTYPE
    {
        /// <summary>
        /// Explicit values pin each output type to its native number. MAX = 19 is the count of
        /// types.
        /// </summary>
        AUTODETECT   = 0,   /* Picks the best output mode for the platform.  This is the default. */
        UNKNOWN      = 1,   /* All       - 3rd party / unknown plugin format. */
        NOSOUND      = 2,   /* All       - Output to nowhere - speed test. */
        WAVWRITER    = 3,   /* All       - Output to wav file for recording or processing. */
		/// <summary>
		/// Non-realtime outputs need INIT STREAM_FROM_UPDATE and manual System::update calls to
		/// advance.
		/// </summary>
		NOSOUND_NRT	 = 4,	/* All		 - Non-realtime version of FMOD_OUTPUTTYPE_NOSOUND.  User drives System::update manually. Used with INIT_STREAM_FROM_UPDATE. */
        WAVWRITER_NRT= 5,   /* All       - Non-realtime version of FMOD_OUTPUTTYPE_WAVWRITER.  User drives System::update manually. Used with INIT_STREAM_FROM_UPDATE. */

        DSOUND       = 6,   /* Win32/Win64     - DirectSound output.  Use this to get 3D hardware acceleration. */
        WINMM        = 7,   /* Win32/Win64     - Windows Multimedia output. */
        ASIO         = 8,   /* Win32           - Low latency ASIO driver. */ 
        OSS          = 9,   /* Linux           - Open Sound System output. */
        ALSA        = 10,   /* Linux           - Advanced Linux Sound Architecture output. */
        ESD         = 11,   /* Linux           - Enlightenment Sound Daemon output.*/
        SOUNDMANAGER= 12,   /* Mac             - SoundManager output. */
        COREAUDIO   = 13,   /* Mac             - CoreAudio output. */
        XBOX        = 14,   /*   XBox      - Native hardware output. */
        PS2         = 15,   /*   PlayStation 2 - Native hardware output. */
        GC          = 16,   /*   GameCube  - Native hardware output. */
        XBOX360     = 17,   /*   Xbox 360  - Native hardware output. */
        PSP         = 18,   /*   PSP       - Native hardware output. */

        MAX=19,             /* Maximum number of output types supported. */
    }

    /// <summary>
	/// Plugin type 
	/// </summary>
    public enum PLUGINTYPE 
    {
	    /// <summary>
	    /// Implicit values: OUTPUT = 0, CODEC = 1, DSP = 2.
	    /// </summary>
	    OUTPUT, 
	    CODEC,
	    DSP,
    }
#endregion    
}
