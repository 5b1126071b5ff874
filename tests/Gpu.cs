using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fusion.Tests
{
	/// <summary>
	/// XNA's GL calls work only on the thread that made the device, so tests that need one run
	/// their body on this one thread, which owns an XNA game and its device.
	/// </summary>
	static class Gpu
	{
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
		static GraphicsDevice device;

		static Gpu()
		{
			new Thread(() =>
			{
				foreach (Action action in work.GetConsumingEnumerable())
				{
					action();
				}
			}) { IsBackground = true }.Start();
		}

		public static void Run(Action<GraphicsDevice> body)
		{
			ExceptionDispatchInfo failure = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim())
			{
				work.Add(() =>
				{
					try
					{
						if (device == null)
						{
							Microsoft.Xna.Framework.Game game = new Microsoft.Xna.Framework.Game();
							((IGraphicsDeviceManager)new GraphicsDeviceManager(game)).CreateDevice();
							device = game.GraphicsDevice;
						}
						body(device);
					}
					catch (Exception e)
					{
						failure = ExceptionDispatchInfo.Capture(e);
					}
					finally
					{
						done.Set();
					}
				});
				done.Wait();
			}
			if (failure != null)
			{
				failure.Throw();
			}
		}

		/// <summary>
		/// What the action writes to the console, where DebugPrint and the stand-ins write.
		/// </summary>
		public static string Printed(Action action)
		{
			TextWriter console = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return printed.ToString();
		}
	}
}
