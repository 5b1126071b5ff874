/*
 * Declares the managed half of a COM boundary to a native engine. It has plain enums and
 * sequential structs whose numbers and byte layouts must match the native side exactly, and
 * IUnknown-based interfaces that the runtime calls through each native object's vtable in
 * declaration order. IFusionGame.Initialize receives an IGraphicsDevice and an IProxyFactory. The
 * device hands out blend, rasterizer and depth states, primitives, textures, render targets and
 * effects, while CreateProxy returns a COM object for a class id. Some interfaces travel the other
 * way, as arguments: IAudioCallback and IKeyValueList objects are passed into native calls. Enums
 * cross as 4-byte ints and several on/off values cross as raw sbytes, so every numeric value and
 * every member's position is part of the contract.
 */
namespace Fusion.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Each value equals XNA's Blend, since the managed side casts straight between the two.
    /// </summary>
    public enum Blend : int
    {
        
        /// <summary>
        /// One is 0, so a default or unset Blend means One, not Zero; swapping these two numbers
        /// would invert every blend passed to LoadShader or IBlendState.
        /// </summary>
        One = 0,
        
        Zero = 1,
    }
    
    /// <summary>
    /// BlendFunction names no values, so default(BlendFunction) is 0 and any other value has to
    /// come from an int cast; it crosses as a 4-byte int like the other enums here.
    /// </summary>
    public enum BlendFunction : int
    {
    }
    
    public enum ClearOptions : int
    {
        
        /// <summary>
        /// Target is 1 and is the only named option; the type has no Flags attribute, so any other
        /// bit pattern passed to IGraphicsDevice.Clear has to come from an int cast.
        /// </summary>
        Target = 1,
    }
    
    public enum CompareFunction : int
    {
        
        /// <summary>
        /// LessEqual is 3 and is the only named compare function;
        /// IDepthStencilState.DepthBufferFunction reads and writes it as an int.
        /// </summary>
        LessEqual = 3,
    }
    
    public enum CullMode : int
    {
        
        /// <summary>
        /// None is 0, so a default CullMode turns culling off; IRasterizerState.CullMode and
        /// IRenderStateListener.setCullMode both carry these numbers.
        /// </summary>
        None = 0,
        
        CullClockwiseFace = 1,
    }
    
    /// <summary>
    /// The four parts of a GUID, as the native side passes a class id.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct GUID
    {
        
        /// <summary>
        /// Sequential layout with Pack=4 puts Data1 (4 bytes), Data2 and Data3 (2 each) and Data4
        /// (8 inline bytes) back to back, 16 bytes in all, with no padding between them.
        /// </summary>
        public uint Data1;
        
        public ushort Data2;
        
        public ushort Data3;
        
        /// <summary>
        /// ByValArray with SizeConst 8 copies the array's bytes into the struct itself instead of
        /// passing a pointer, so Data4 must hold eight bytes before a GUID is handed to
        /// CreateProxy.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
        public byte[] Data4;
    }
    
    /// <summary>
    /// Sixteen 4-byte floats, 64 bytes, stored in declaration order: M11 to M14 come first, then
    /// M21 to M24, so the first four floats in memory are row 1 as the names number it.
    /// IEffect.Transform receives it by value.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    [GuidAttribute("B788D0D2-3687-4FB5-826F-507AF5ADC628")]
    public struct Matrix44
    {
        
        public float M11;
        
        public float M12;
        
        public float M13;
        
        public float M14;
        
        public float M21;
        
        public float M22;
        
        public float M23;
        
        public float M24;
        
        public float M31;
        
        public float M32;
        
        public float M33;
        
        public float M34;
        
        public float M41;
        
        public float M42;
        
        public float M43;
        
        public float M44;
    }
    
    /// <summary>
    /// AllocatePrimitive takes one of these values to fix a primitive's kind; the numbers run 0 to
    /// 7 with no gaps.
    /// </summary>
    public enum PrimType : int
    {
        
        PRIM_POINT = 0,
        
        PRIM_LINE = 1,
        
        PRIM_LINESTRIP = 2,
        
        PRIM_TRI = 3,
        
        PRIM_TRISTRIP = 4,
        
        PRIM_TRIFAN = 5,
        
        PRIM_SPRITE = 6,
        
        PRIM_INVALID = 7,
    }
    
    /// <summary>
    /// OpenInputStream receives this value together with the file name; only the two values shown
    /// are named.
    /// </summary>
    public enum ReadModeHint : int
    {
        
        READ_BULK = 0,
        
        READ_STREAM = 1,
    }
    
    /// <summary>
    /// Each value is a single bit, so options combine with |. For example, Lighting | Texture is 2
    /// + 16 = 18, and Doublesided | NoDepth | Masked is 1 + 8 + 32 = 41. The type has no Flags
    /// attribute, so ToString on such a combination prints the number rather than the names.
    /// </summary>
    public enum ShaderOptions : int
    {
        
        Doublesided = 1,
        
        Lighting = 2,
        
        MaterialColor = 4,
        
        NoDepth = 8,
        
        Texture = 16,
        
        Masked = 32,
    }
    
    /// <summary>
    /// The layout is one pointer followed by two 4-byte ints, so the struct is 12 bytes in a 32-bit
    /// process and 16 in a 64-bit one; with Pack=4 no padding is added either way.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    [GuidAttribute("7103096D-CB3D-4450-AB76-842849A90C80")]
    [ComConversionLoss()]
    public struct SharedBuffer
    {
        
        [ComConversionLoss()]
        public System.IntPtr data;
        
        public int write_lock;
        
        public int read_lock;
    }
    
    /// <summary>
    /// These numbers are what IVertexFormat.GetDataFormat returns, so inserting a value in the
    /// middle would renumber everything after it.
    /// </summary>
    public enum VertexDataFormat : int
    {
        
        DF_NONE = 0,
        
        DF_S_32 = 1,
        
        DF_S_16 = 2,
        
        DF_S_8 = 3,
        
        DF_V2_32 = 4,
        
        DF_V2_16 = 5,
        
        DF_V2_8 = 6,
        
        DF_V3_32 = 7,
        
        DF_V3_16 = 8,
        
        DF_V3_8 = 9,
        
        DF_V4_32 = 10,
        
        DF_V4_16 = 11,
        
        DF_V4_8 = 12,
        
        DF_V4_5 = 13,
        
        DF_V2_16F = 14,
        
        DF_V3_16F = 15,
        
        DF_V4_16F = 16,
        
        /// <summary>
        /// DF_SIZE is 17, the count of the values before it (DF_NONE through DF_V4_16F, numbered 0
        /// to 16), so it is one past the last real format.
        /// </summary>
        DF_SIZE = 17,
    }
    
    /// <summary>
    /// A VertexDataType picks the vertex element that GetVertexPtr, GetDataFormat and HasData refer
    /// to.
    /// </summary>
    public enum VertexDataType : int
    {
        
        DT_POSITION = 0,
        
        DT_POSITIONT = 1,
        
        DT_BONEWEIGHTS = 2,
        
        DT_BONEINDICES = 3,
        
        DT_NORMAL = 4,
        
        DT_DIFFUSE = 5,
        
        DT_SPECULAR = 6,
        
        DT_TEX0 = 7,
        
        DT_TEX1 = 8,
        
        DT_TEX2 = 9,
        
        DT_TEX3 = 10,
        
        DT_TANGENT = 11,
        
        /// <summary>
        /// DT_SIZE is 12, one past DT_TANGENT, and equals the count of the twelve data types
        /// declared before it.
        /// </summary>
        DT_SIZE = 12,
    }
    
    /// <summary>
    /// The memory order is Height, Width, X, Y, so the 16 bytes start with the size and end with
    /// the position. It crosses by value in ScissorRect, Viewport, ITexture2D.Lock and
    /// BlitMemoryBuffer, so the native rectangle must use the same field order.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    [GuidAttribute("5E430F68-8DF5-4AA8-AE28-AD43439E9002")]
    public struct XRect
    {
        
        public int Height;
        
        public int Width;
        
        public int X;
        
        public int Y;
    }
    
    /// <summary>
    /// This is the origin argument of IFileInputStream.Seek, and it crosses as an int.
    /// </summary>
    public enum XSeekMode : int
    {
        
        Set = 0,
        
        Cur = 1,
        
        End = 2,
    }
    
    /// <summary>
    /// Two floats, 8 bytes, no padding.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    [GuidAttribute("913EC8C3-A469-4BD3-8FCF-A96A0A2925AF")]
    public struct XVector2
    {
        
        public float x0;
        
        public float x1;
    }
    
    /// <summary>
    /// Three floats, 12 bytes; Pack=4 adds nothing after the last one.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    [GuidAttribute("81093C3F-FACE-4B5A-8D46-8CC75A8A5E20")]
    public struct XVector3
    {
        
        public float x0;
        
        public float x1;
        
        public float x2;
    }
    
    /// <summary>
    /// Four floats, 16 bytes, passed by value for BlendFactor, MaterialColor and the Clear colour;
    /// nothing here fixes which component stands for which channel.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    [GuidAttribute("EB83A684-2505-4BD6-B7A9-650482566962")]
    public struct XVector4
    {
        
        public float x0;
        
        public float x1;
        
        public float x2;
        
        public float x3;
    }
    
    /// <summary>
    /// Each value equals XNA's Keys.
    /// </summary>
    public enum XnaInputKey : int
    {
        
        /// <summary>
        /// Back is the only named key; SetKeyDown receives any other key as an int cast from its
        /// XNA Keys number.
        /// </summary>
        Back = 8,
    }
    
    /// <summary>
    /// Each value equals XNA's SurfaceFormat.
    /// </summary>
    public enum XnaSurfaceFormat : int
    {
        
        /// <summary>
        /// Color is 0, so a default XnaSurfaceFormat means Color; CreateTexture, CreateRenderTarget
        /// and both Format getters pass it as an int.
        /// </summary>
        Color = 0,
    }
    
    /// <summary>
    /// It carries the same GUID as IFusionGame and adds no members, so a reference of this type
    /// queries for IFusionGame and calls exactly its slots.
    /// </summary>
    [GuidAttribute("1428100C-E730-438C-B5E5-2F7B16F7E65F")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface FusionGame : IFusionGame
    {
    }
    
    /// <summary>
    /// IAudio objects come back from IAudioDevice.OpenAudioOutput, and this interface offers only
    /// the start and stop calls.
    /// </summary>
    [GuidAttribute("F9AD24AD-6397-4403-A7B1-7E27ED911FF3")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAudio
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartOutput();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StopOutput();
    }
    
    /// <summary>
    /// A managed class that implements this interface reaches native code through a COM callable
    /// wrapper when it is passed to OpenAudioOutput. Fill's buffer is a bare native address, and
    /// the marshaller copies nothing behind it, so bytes written there land directly in native
    /// memory.
    /// </summary>
    [GuidAttribute("8D4CB0A1-AD23-4379-9C05-9BF5AB3E96D2")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAudioCallback
    {
        
        /// <summary>
        /// Fills argSize bytes of samples at the pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Fill([In()] System.IntPtr argBuffer, [In()] int argSize);
    }
    
    [GuidAttribute("3CE6F73E-8142-4A89-B638-F86D9AF56E13")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAudioDevice
    {
        
        /// <summary>
        /// The channel count and sample rate cross as ints and the callback as an interface
        /// pointer; the returned IAudio is wrapped in a runtime callable wrapper.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAudio OpenAudioOutput([In()] int argChannels, [In()] int argSampleRate, [In()] [MarshalAs(UnmanagedType.Interface)] IAudioCallback argCallback);
    }
    
    /// <summary>
    /// Each read/write property takes a get slot and a set slot, so the DispIds rise by two:
    /// AlphaBlendFunction is 1610678272, AlphaDestinationBlend 1610678274, and so on up to
    /// ColorSourceBlend at 1610678284. Declaration order is the slot order in the native object, so
    /// the properties must not be reordered.
    /// </summary>
    [GuidAttribute("EBA0D3B2-9D6D-47D2-8E0F-B3F9F3766ACE")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBlendState
    {
        /// <summary>
        /// Enum-typed properties cross as ints; ComAliasName only records the alias name and
        /// changes nothing in marshalling.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        [ComAliasName("Fusion.Interop.BlendFunction")]
        BlendFunction AlphaBlendFunction
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        [ComAliasName("Fusion.Interop.Blend")]
        Blend AlphaDestinationBlend
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678276)]
        [ComAliasName("Fusion.Interop.Blend")]
        Blend AlphaSourceBlend
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678278)]
        [ComAliasName("Fusion.Interop.BlendFunction")]
        BlendFunction ColorBlendFunction
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// BlendFactor crosses by value as a 16-byte XVector4, both when read and when written.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678280)]
        XVector4 BlendFactor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678282)]
        [ComAliasName("Fusion.Interop.Blend")]
        Blend ColorDestinationBlend
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678284)]
        [ComAliasName("Fusion.Interop.Blend")]
        Blend ColorSourceBlend
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }
    
    /// <summary>
    /// The three read/write properties take two slots each, which is why their DispIds are
    /// 1610678272, 274 and 276.
    /// </summary>
    [GuidAttribute("9B0E1975-BFB6-4C49-9B5A-42F05FB0278D")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDepthStencilState
    {
        /// <summary>
        /// DepthBufferEnable and DepthBufferWriteEnable are sbyte, so each crosses as one raw byte
        /// with no bool conversion by the marshaller; which values mean on and off is left to the
        /// two sides.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        sbyte DepthBufferEnable
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        [ComAliasName("Fusion.Interop.CompareFunction")]
        CompareFunction DepthBufferFunction
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678276)]
        sbyte DepthBufferWriteEnable
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }
    
    /// <summary>
    /// Each getter returns a BSTR that the marshaller turns into a managed string and then frees,
    /// so callers keep no native memory; a null BSTR comes back as null.
    /// </summary>
    [GuidAttribute("5991D184-7912-4621-8633-D9219498244F")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeviceInfo
    {
        
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getOSName();
        
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getOSVersion();
        
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getManufacturer();
        
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getModel();
        
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getUniqueId();
    }
    
    /// <summary>
    /// A loaded shader. The three properties are set as its ShaderOptions ask; Apply makes it the
    /// effect that IPrimitive.Render draws with.
    /// </summary>
    [GuidAttribute("7B548D54-B486-454D-B230-C758D150C5E0")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEffect
    {
        /// <summary>
        /// Transform, Texture and MaterialColor are set-only and take one slot each, so their
        /// DispIds run 1610678272, 273, 274 instead of stepping by two; nothing in this interface
        /// can read them back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        Matrix44 Transform
        {
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// A texture obtained from CreateTexture, CreateRenderTarget or Capture is handed back here
        /// as its native interface pointer, not copied.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678273)]
        ITexture2D Texture
        {
            [param: In()]
            [param: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        XVector4 MaterialColor
        {
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Apply();
    }
    
    /// <summary>
    /// File names cross as null-terminated UTF-16 copies that live only for the call; each returned
    /// stream is its own COM object with its own Close.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("86CB709B-6E49-4252-928D-43AA960EF7A4")]
    public interface IFileIO
    {
        
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IFileInputStream OpenInputStream([In()] [MarshalAs(UnmanagedType.LPWStr)] string argInputFileName, [In()] [ComAliasName("Fusion.Interop.ReadModeHint")] ReadModeHint argHint);
        
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IFileOutputStream OpenOutputStream([In()] [MarshalAs(UnmanagedType.LPWStr)] string argOutputFileName);
    }
    
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("50AD213B-906C-44AA-8685-7C21A51D540A")]
    public interface IFileInputStream
    {
        
        /// <summary>
        /// The marshaller neither pins nor copies the memory behind the address, so it must stay
        /// valid, and pinned if managed, for the whole call; the int result is returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Read([In()] System.IntPtr argInputFileData, [In()] int argSize);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Skip([In()] int argInputFileCount);
        
        /// <summary>
        /// The count is a 32-bit signed int, so no offset beyond about 2.1 billion bytes from the
        /// origin can be expressed; the sbyte result comes back with no bool conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        sbyte Seek([In()] int argCount, [In()] [ComAliasName("Fusion.Interop.XSeekMode")] XSeekMode argSeekMode);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Available();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
    }
    
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("4785B91D-68D5-4988-A988-E28C4E423325")]
    public interface IFileOutputStream
    {
        
        /// <summary>
        /// Write's address follows the same rule as Read's: it is a bare pointer that must stay
        /// valid for the whole call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Write([In()] System.IntPtr argOutputFileData, [In()] int argSize);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
    }
    
    /// <summary>
    /// startSession's key and logEvent's event name cross as UTF-16 strings. logEvent's parameters
    /// cross as an IKeyValueList interface, so a managed list object is handed over through a COM
    /// callable wrapper and can be read through its size and get.
    /// </summary>
    [GuidAttribute("D0DB9509-9838-4DE8-AD6B-1CC8FEFFECD2")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFlurry
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void startSession([In()] [MarshalAs(UnmanagedType.LPWStr)] string argApiKey);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void endSession();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void logEvent([In()] [MarshalAs(UnmanagedType.LPWStr)] string argEvent, [In()] [MarshalAs(UnmanagedType.Interface)] IKeyValueList argParameters);
    }
    
    /// <summary>
    /// Member order is the vtable order: Initialize takes the first slot after IUnknown and
    /// Deactivate the last, so adding or moving a method shifts every later call onto the wrong
    /// native function.
    /// </summary>
    [GuidAttribute("1428100C-E730-438C-B5E5-2F7B16F7E65F")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFusionGame
    {
        /// <summary>
        /// Initialize is the only member here that passes the IGraphicsDevice and the
        /// IProxyFactory; both strings cross as UTF-16 copies that are valid only during the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In()] [MarshalAs(UnmanagedType.LPWStr)] string argConfigLua, [In()] [MarshalAs(UnmanagedType.LPWStr)] string argIsolatedStoragePath, [In()] [MarshalAs(UnmanagedType.Interface)] IGraphicsDevice argGraphicsDevice, [In()] [MarshalAs(UnmanagedType.Interface)] IProxyFactory argPf);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Update([In()] double argDt, [In()] double argTime);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Draw([In()] double argDt, [In()] double argTime);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void TouchBegan([In()] int argId, [In()] float argX, [In()] float argY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void TouchMoved([In()] int argId, [In()] float argX, [In()] float argY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void TouchEnded([In()] int argId, [In()] float argX, [In()] float argY);
        
        /// <summary>
        /// The key crosses as its XnaInputKey int and the down state as one raw sbyte.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetKeyDown([In()] [ComAliasName("Fusion.Interop.XnaInputKey")] XnaInputKey argKey, [In()] sbyte argDown);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Quit();

        /// <summary>
        /// The sbyte result comes back unconverted, so the caller decides what it means.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        sbyte SafeToQuit();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Activate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Deactivate();
    }
    
    /// <summary>
    /// The DispIds count slots one per accessor or method. Width, Height and Format take 1610678272
    /// to 274, and the ten methods from GetBlendState to DebugPrint take 275 to 284. ScissorRect
    /// therefore lands on 1610678285 and, after its two accessors, Viewport on 1610678287.
    /// </summary>
    [GuidAttribute("B46FF4AA-AB5A-4F05-8648-25795CFA1E6A")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGraphicsDevice
    {
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        int Width
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678273)]
        int Height
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        [ComAliasName("Fusion.Interop.XnaSurfaceFormat")]
        XnaSurfaceFormat Format
        {
            [return: ComAliasName("Fusion.Interop.XnaSurfaceFormat")]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Each state getter returns a runtime callable wrapper; setting a property on it calls
        /// straight into the native object, and nothing on this side batches or copies the values.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IBlendState GetBlendState();
        
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IRasterizerState GetRasterizerState();
        
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IDepthStencilState GetDepthStencilState();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void FlushState();
        
        /// <summary>
        /// The vertex format, the primitive kind and the vertex and index counts cross as interface
        /// pointer and ints; the returned IPrimitive reports the counts back through Vertices and
        /// Indices and is released through its own Deallocate.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IPrimitive AllocatePrimitive([In()] [MarshalAs(UnmanagedType.Interface)] IVertexFormat argFormat, [In()] [ComAliasName("Fusion.Interop.PrimType")] PrimType argPrimType, [In()] int argVertices, [In()] int argIndices);
        
        /// <summary>
        /// Mipmapping crosses as a raw sbyte. CreateRenderTarget takes the same arguments except
        /// the bit depth, and either result is an ITexture2D that SetRenderTarget or
        /// IEffect.Texture can take.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITexture2D CreateTexture([In()] int argWidth, [In()] int argHeight, [In()] sbyte argMipMap, [In()] [ComAliasName("Fusion.Interop.XnaSurfaceFormat")] XnaSurfaceFormat argFormat, [In()] int argBitsPerPixel);
        
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITexture2D CreateRenderTarget([In()] int argWidth, [In()] int argHeight, [In()] sbyte argMipMap, [In()] [ComAliasName("Fusion.Interop.XnaSurfaceFormat")] XnaSurfaceFormat argFormat);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRenderTarget([In()] [MarshalAs(UnmanagedType.Interface)] ITexture2D argTarget);
        
        /// <summary>
        /// The name crosses as UTF-16 and the rest as ints. For example, Texture | Masked with One
        /// as source and Zero as destination passes 48, 0 and 1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IEffect LoadShader([In()] [MarshalAs(UnmanagedType.LPWStr)] string argName, [In()] [ComAliasName("Fusion.Interop.ShaderOptions")] ShaderOptions argOptions, [In()] [ComAliasName("Fusion.Interop.Blend")] Blend argBlendSrc, [In()] [ComAliasName("Fusion.Interop.Blend")] Blend argBlendDst);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DebugPrint([In()] [MarshalAs(UnmanagedType.LPWStr)] string argLine);
        
        /// <summary>
        /// XRect crosses by value both ways, so changing a field of a fetched copy has no effect
        /// until that copy is assigned back to ScissorRect or Viewport.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678285)]
        XRect ScissorRect
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678287)]
        XRect Viewport
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// The options cross as an int (Target is 1), the colour as a 16-byte XVector4 by value,
        /// the depth as a float and the stencil as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear([In()] [ComAliasName("Fusion.Interop.ClearOptions")] ClearOptions argOptions, [In()] XVector4 argColor, [In()] float argDepth, [In()] int argStencil);
        
        /// <summary>
        /// The result is an ITexture2D, so its Width, Height, Format and Lock apply just as they do
        /// for created textures.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ITexture2D Capture();
    }
    
    [GuidAttribute("FD369A45-3524-4985-925C-D5A80B583746")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IKeyValueList
    {
        /// <summary>
        /// The key and value are written into caller-supplied buffers given as raw addresses. Each
        /// capacity goes in and comes back by reference, so one call can report a length different
        /// from the one passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void get([In()] int argIndex, [Out()] System.IntPtr argKeyBuf, [In()] [Out()] ref int argKeyBufCap, [Out()] System.IntPtr argValBuf, [In()] [Out()] ref int argValBufCap);

        [MethodImpl(MethodImplOptions.InternalCall)]
        int size();
    }
    
    /// <summary>
    /// The URL crosses as a null-terminated UTF-16 copy that lives only for the call.
    /// </summary>
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("94BB0527-3397-4B3A-9290-1EAE1F5507C9")]
    public interface ILauncher
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OpenURL([In()] [MarshalAs(UnmanagedType.LPWStr)] string argUrl);
    }
    
    [GuidAttribute("DE449CB3-1412-497B-8346-A308E1855C1F")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMarketplace
    {
        
        /// <summary>
        /// isTrial returns a raw sbyte with no bool conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        sbyte isTrial();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void showMarketplace();
    }
    
    /// <summary>
    /// Format, Vertices and Indices take DispIds 1610678272 to 274, one getter slot each, ahead of
    /// the seven methods.
    /// </summary>
    [GuidAttribute("3CCB0E11-07A7-4DFF-9F8B-5107FED9248B")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPrimitive
    {
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        IVertexFormat Format
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678273)]
        int Vertices
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        int Indices
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Nothing in this interface ties a Lock call to an Unlock call; any pairing is up to the
        /// caller, for example with try/finally.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Lock();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Unlock();
        
        /// <summary>
        /// The method returns a raw address for the requested element type and writes the pitch
        /// into an out int that the marshaller copies back after the call; the runtime does not
        /// track the address.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        System.IntPtr GetVertexPtr([In()] [ComAliasName("Fusion.Interop.VertexDataType")] VertexDataType argType, out int pitch);
        
        /// <summary>
        /// The index size comes back through the out parameter in the same way as the pitch from
        /// GetVertexPtr.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        System.IntPtr GetIndexPtr(out int indexsize);
        
        /// <summary>
        /// The first and last vertex cross as ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Render([In()] int argVertexBegin, [In()] int argVertexEnd);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Deallocate();
    }
    
    [GuidAttribute("943F889A-03E6-48B8-ABBD-C3EF93050AF1")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProxyFactory
    {
        
        /// <summary>
        /// The 16-byte GUID goes by value and a bare IUnknown comes back as object. Casting that
        /// object to one of these interfaces makes the runtime call QueryInterface with that
        /// interface's GUID, and the cast throws InvalidCastException if the native object refuses.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object CreateProxy([In()] [ComAliasName("Fusion.Interop.GUID")] GUID argClassID);
    }
    
    /// <summary>
    /// CullMode and DepthBias take two slots each (1610678272 and 274), so ScissorTestEnable lands
    /// on 1610678276.
    /// </summary>
    [GuidAttribute("DAB32F18-F187-49F8-9F12-A453A74E65EF")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRasterizerState
    {
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        [ComAliasName("Fusion.Interop.CullMode")]
        CullMode CullMode
        {
            [return: ComAliasName("Fusion.Interop.CullMode")]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [param: ComAliasName("Fusion.Interop.CullMode")]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        float DepthBias
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// It crosses as a raw sbyte; the rectangle itself is set through
        /// IGraphicsDevice.ScissorRect.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678276)]
        sbyte ScissorTestEnable
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In()]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }

    [GuidAttribute("7E93D266-E0FC-4759-B7D2-06CD1FF7A0C7")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRenderStateListener
    {
        
        /// <summary>
        /// The parameter carries no [In] attribute, but an enum passed by value only travels inward
        /// anyway.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setCullMode([ComAliasName("Fusion.Interop.CullMode")] CullMode mode);
    }
    
    /// <summary>
    /// This delegate has the same signature as setCullMode, and ComVisible(false) keeps it out of
    /// what COM sees, so only managed code can use it.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void IRenderStateListener_setCullModeEventHandler([ComAliasName("Fusion.Interop.CullMode")] CullMode mode);
    
    /// <summary>
    /// Lock, GetMemoryBuffer, BlitMemoryBuffer and Unlock take slots 1610678272 to 275, so Width,
    /// Height and Format follow at 276, 277 and 278.
    /// </summary>
    [GuidAttribute("9AE3F060-6CB1-43A5-8635-A8B9F1386D5D")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITexture2D
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Lock([In()] int argSize, [In()] XRect argRect);
        
        /// <summary>
        /// The buffer is returned as a bare address with no length attached; its extent has to be
        /// known from the Lock arguments and the format.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        System.IntPtr GetMemoryBuffer();
        
        /// <summary>
        /// The rectangle crosses as a 16-byte XRect by value and the mip level as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void BlitMemoryBuffer([In()] XRect argRect, [In()] int argMiplevel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Unlock();
        
        [System.Runtime.InteropServices.DispIdAttribute(1610678276)]
        int Width
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678277)]
        int Height
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678278)]
        [ComAliasName("Fusion.Interop.XnaSurfaceFormat")]
        XnaSurfaceFormat Format
        {
            [return: ComAliasName("Fusion.Interop.XnaSurfaceFormat")]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
    
    /// <summary>
    /// GetDataFormat and HasData take the same VertexDataType; HasData answers with a raw sbyte,
    /// and VertexSize and Alignment follow at DispIds 1610678274 and 275.
    /// </summary>
    [GuidAttribute("706D4563-8C7B-49FD-8B3D-290CD15A8598")]
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVertexFormat
    {
        
        [return: ComAliasName("Fusion.Interop.VertexDataFormat")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        VertexDataFormat GetDataFormat([In()] [ComAliasName("Fusion.Interop.VertexDataType")] VertexDataType argType);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        sbyte HasData([In()] [ComAliasName("Fusion.Interop.VertexDataType")] VertexDataType argType);

        [System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        int VertexSize
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(1610678275)]
        int Alignment
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}
