// Stand-in for the native engine, which can't be had here. It works through the interop
// interfaces alone: it draws one quad at the last touch, its colour following the running time,
// and prints through the device what else comes in.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ComBridge = Microsoft.Phone.InteropServices.ComBridge;

namespace Fusion.Interop
{
	[Guid("1CE62B6D-6135-475D-8DAD-C291AD7B89BB")]
	public class FusionGameClass : FusionGame, IVertexFormat
	{
		const float HalfSize = 40;

		IGraphicsDevice device;
		IProxyFactory factory;
		IEffect effect;
		IPrimitive quad;
		float x, y;
		bool quit;
		readonly HashSet<XnaInputKey> keysDown = new HashSet<XnaInputKey>();

		public FusionGameClass()
		{
			if (!ComBridge.IsRegistered(GetType().GUID))
			{
				throw new COMException("Class not registered", unchecked((int)0x80040154));
			}
		}

		public void Initialize(string argConfigLua, string argIsolatedStoragePath, IGraphicsDevice argGraphicsDevice, IProxyFactory argPf)
		{
			device = argGraphicsDevice;
			factory = argPf;
			device.DebugPrint("Initialize config: " + argConfigLua);
			device.DebugPrint("Initialize storage: " + argIsolatedStoragePath);
			effect = device.LoadShader("quad", ShaderOptions.Doublesided | ShaderOptions.NoDepth, Blend.One, Blend.Zero);
			quad = device.AllocatePrimitive(this, PrimType.PRIM_TRISTRIP, 4, 0);
			x = device.Width / 2;
			y = device.Height / 2;
		}

		public void Update(double argDt, double argTime)
		{
		}

		public void Draw(double argDt, double argTime)
		{
			device.Clear(ClearOptions.Target, new XVector4 { x3 = 1 }, 1, 0);

			byte red = (byte)(127.5 + 127.5 * Math.Sin(argTime));
			byte blue = (byte)(255 - red);
			quad.Lock();
			IntPtr position = quad.GetVertexPtr(VertexDataType.DT_POSITION, out int pitch);
			IntPtr colour = quad.GetVertexPtr(VertexDataType.DT_DIFFUSE, out pitch);
			for (int i = 0; i < 4; i++)
			{
				float[] corner = { x + (i % 2 == 0 ? -HalfSize : HalfSize), y + (i < 2 ? -HalfSize : HalfSize), 0 };
				Marshal.Copy(corner, 0, position + i * pitch, 3);
				Marshal.WriteInt32(colour + i * pitch, red | 0x40 << 8 | blue << 16 | 0xFF << 24);
			}
			quad.Unlock();

			// pixels to clip space
			effect.Transform = new Matrix44 { M11 = 2f / device.Width, M22 = -2f / device.Height, M33 = 1, M41 = -1, M42 = 1, M44 = 1 };
			effect.Apply();
			quad.Render(0, 4);
		}

		public void TouchBegan(int argId, float argX, float argY)
		{
			Touch("TouchBegan", argId, argX, argY);
		}

		public void TouchMoved(int argId, float argX, float argY)
		{
			Touch("TouchMoved", argId, argX, argY);
		}

		public void TouchEnded(int argId, float argX, float argY)
		{
			Touch("TouchEnded", argId, argX, argY);
		}

		// a held touch comes in as moved each frame: only a new place is printed
		void Touch(string name, int id, float touchX, float touchY)
		{
			if (name != "TouchMoved" || touchX != x || touchY != y)
			{
				Print(name + " " + id + " at " + touchX + ", " + touchY);
			}
			x = touchX;
			y = touchY;
		}

		// What comes in before Initialize has no device to print through.
		void Print(string line)
		{
			if (device != null)
			{
				device.DebugPrint(line);
			}
		}

		public void SetKeyDown(XnaInputKey argKey, sbyte argDown)
		{
			// the host passes its keys each frame: only changes are printed
			if (argDown != 0 ? keysDown.Add(argKey) : keysDown.Remove(argKey))
			{
				Print("SetKeyDown " + argKey + " " + argDown);
			}
		}

		public void Quit()
		{
			quit = true;
			Print("Quit");
		}

		public sbyte SafeToQuit()
		{
			return (sbyte)(quit ? 1 : 0);
		}

		public void Activate()
		{
			Print("Activate");
		}

		public void Deactivate()
		{
			Print("Deactivate");
		}

		// The quad's vertex format: a position of three floats and a colour of four bytes.
		public VertexDataFormat GetDataFormat(VertexDataType argType)
		{
			switch (argType)
			{
				case VertexDataType.DT_POSITION: return VertexDataFormat.DF_V3_32;
				case VertexDataType.DT_DIFFUSE: return VertexDataFormat.DF_V4_8;
				default: return VertexDataFormat.DF_NONE;
			}
		}

		public sbyte HasData(VertexDataType argType)
		{
			return (sbyte)(GetDataFormat(argType) == VertexDataFormat.DF_NONE ? 0 : 1);
		}

		public int VertexSize
		{
			get { return 16; }
		}

		public int Alignment
		{
			get { return 4; }
		}
	}
}
