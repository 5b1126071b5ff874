/*
 * Requests each service from ProxyFactory by interface GUID, as the engine does, and exercises the
 * returned object: audio output, file streams in isolated storage, analytics events, URL
 * launching, the device id, the marketplace trial state, and null for an id the factory does not
 * serve. CountingCallback and KeyValueList act as the engine's side of the callbacks and record
 * how the proxies call them.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Fusion.Interop;
using Xunit;

namespace Fusion.Tests
{
	public class ProxyFactoryTests
	{
		// As the engine asks: by the GUID of the interface that it wants.
		static object Create(Type type)
		{
			// Guid.ToByteArray stores Data1, Data2 and Data3 little-endian in bytes 0-3, 4-5 and
			// 6-7; BitConverter reads them back on a little-endian machine, and the last 8 bytes
			// become Data4.
			byte[] id = type.GUID.ToByteArray();
			return new ProxyFactory().CreateProxy(new GUID { Data1 = BitConverter.ToUInt32(id, 0), Data2 = BitConverter.ToUInt16(id, 4), Data3 = BitConverter.ToUInt16(id, 6), Data4 = id[8..] });
		}

		class CountingCallback : IAudioCallback
		{
			public int Fills;
			/// <summary>
			/// Interlocked keeps each increment atomic whichever thread calls Fill while the test
			/// polls.
			/// </summary>
			public void Fill(IntPtr argBuffer, int argSize) { Interlocked.Increment(ref Fills); }
		}

		[Fact]
		public void AudioOutputRefusesBadFormatsAndFillsUntilStopped()
		{
			Gpu.Run(device =>
			{
				IAudioDevice audio = (IAudioDevice)Create(typeof(IAudioDevice));
				CountingCallback callback = new CountingCallback();
				// Three channels and 4000 Hz are rejected; two channels at 22050 Hz are accepted
				// below.
				Assert.Throws<ArgumentOutOfRangeException>(() => audio.OpenAudioOutput(3, 22050, callback));
				Assert.Throws<ArgumentOutOfRangeException>(() => audio.OpenAudioOutput(1, 4000, callback));

				IAudio output = audio.OpenAudioOutput(2, 22050, callback);
				output.StartOutput();
				Assert.True(SpinWait.SpinUntil(() => callback.Fills > 0, 5000));
				output.StopOutput();
				// After StopOutput the count must not move for 100 ms.
				int fills = callback.Fills;
				Thread.Sleep(100);
				Assert.Equal(fills, callback.Fills);
			});
		}

		[Fact]
		public void WrittenFileReadsBackWithSkipSeekAndAvailable()
		{
			IFileIO files = (IFileIO)Create(typeof(IFileIO));
			byte[] written = Encoding.ASCII.GetBytes("0123456789");
			IFileOutputStream output = files.OpenOutputStream("test.bin");
			GCHandle pinned = GCHandle.Alloc(written, GCHandleType.Pinned);
			output.Write(pinned.AddrOfPinnedObject(), written.Length);
			pinned.Free();
			output.Close();

			IFileInputStream input = files.OpenInputStream("test.bin", ReadModeHint.READ_BULK);
			// Trace: Skip moves to 2, the read of "234" ends at 5, Seek(-4, End) goes to 6, a
			// 20-byte read gets only the last 4, a seek past the end returns 0, and Seek(1, Set)
			// leaves 9 available. Seek returns 1 on success.
			Assert.Equal(10, input.Available());
			Assert.Equal(2, input.Skip(2));
			byte[] read = new byte[20];
			pinned = GCHandle.Alloc(read, GCHandleType.Pinned);
			Assert.Equal(3, input.Read(pinned.AddrOfPinnedObject(), 3));
			Assert.Equal("234", Encoding.ASCII.GetString(read, 0, 3));
			Assert.Equal(5, input.Available());
			Assert.Equal(1, input.Seek(-4, XSeekMode.End));
			Assert.Equal(4, input.Read(pinned.AddrOfPinnedObject(), 20));
			Assert.Equal("6789", Encoding.ASCII.GetString(read, 0, 4));
			Assert.Equal(0, input.Seek(1, XSeekMode.Cur));
			Assert.Equal(1, input.Seek(1, XSeekMode.Set));
			Assert.Equal(9, input.Available());
			pinned.Free();
			input.Close();
			// A second Close must not throw.
			input.Close();

			using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				store.DeleteFile("test.bin");
			}
			// A file that no longer exists opens as null instead of throwing.
			Assert.Null(files.OpenInputStream("test.bin", ReadModeHint.READ_STREAM));
		}

		// The engine's side: a list that writes each key and value into the caller's buffers.
		class KeyValueList : IKeyValueList
		{
			public readonly string[] Pairs = { "level", "3", "mode", "hard" };
			public readonly List<int> Read = new List<int>();

			public void get(int argIndex, IntPtr argKeyBuf, ref int argKeyBufCap, IntPtr argValBuf, ref int argValBufCap)
			{
				Read.Add(argIndex);
				// Each cap is set to the length written, in chars, so index 0 gives "level" with 5
				// and "3" with 1.
				argKeyBufCap = Copy(Pairs[2 * argIndex], argKeyBuf);
				argValBufCap = Copy(Pairs[2 * argIndex + 1], argValBuf);
			}

			static int Copy(string text, IntPtr buffer)
			{
				// Copies UTF-16 chars, two bytes each, with no terminator.
				Marshal.Copy(text.ToCharArray(), 0, buffer, text.Length);
				return text.Length;
			}

			public int size() { return Pairs.Length / 2; }
		}

		[Fact]
		public void AnalyticsReadsEventParametersOnlyInASession()
		{
			IFlurry flurry = (IFlurry)Create(typeof(IFlurry));
			KeyValueList list = new KeyValueList();
			flurry.logEvent("start", list);
			// Before startSession the list is not read at all.
			Assert.Empty(list.Read);

			flurry.startSession("key");
			string printed = Gpu.Printed(() => flurry.logEvent("start", list));
			Assert.Equal(new[] { 0, 1 }, list.Read);
			Assert.Contains("start: level=3, mode=hard", printed);
		}

		[Fact]
		public void LauncherThrowsOnARelativeAddress()
		{
			ILauncher launcher = (ILauncher)Create(typeof(ILauncher));
			Assert.Throws<UriFormatException>(() => launcher.OpenURL("example/page"));
		}

		[Fact]
		public void DeviceUniqueIdIsTheSameHexTextTwice()
		{
			IDeviceInfo info = (IDeviceInfo)Create(typeof(IDeviceInfo));
			string id = info.getUniqueId();
			// Forty uppercase hex digits, that is 20 bytes.
			Assert.Matches("^[0-9A-F]{40}$", id);
			Assert.Equal(id, info.getUniqueId());
		}

		[Fact]
		public void MarketplaceAnswersTrial()
		{
			Assert.Equal(1, ((IMarketplace)Create(typeof(IMarketplace))).isTrial());
		}

		[Fact]
		public void UnknownIdGivesNull()
		{
			// IProxyFactory's own GUID is not among the ids the factory serves.
			Assert.Null(Create(typeof(IProxyFactory)));
		}
	}
}
