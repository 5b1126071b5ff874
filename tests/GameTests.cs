/*
 * Checks the Game host class: it cannot be built until the engine's COM file is registered,
 * construction seeds the save files in isolated storage, and Initialize, Update, key input and
 * Quit reach the engine, which the tests observe through console output captured by Gpu.Printed.
 * RegisteredEngine is an xUnit class fixture, made once before these tests run, so each test after
 * it sees a registered engine. Tests that need a graphics device run their bodies on the Gpu
 * thread.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Fusion.Tests
{
	/// <summary>
	/// Tries a Game before any registration, then registers the engine's file as the host does.
	/// </summary>
	public class RegisteredEngine
	{
		/// <summary>
		/// Field initializers run before the constructor body, so this Game is built before
		/// RegisterComDll and the pre-registration failure is recorded instead of thrown.
		/// </summary>
		public readonly Exception BeforeRegistration = Record.Exception(() => new Game());

		public RegisteredEngine()
		{
			Game.RegisterComDll("FusionNative.dll");
		}
	}

	public class GameTests : IClassFixture<RegisteredEngine>
	{
		readonly RegisteredEngine engine;

		public GameTests(RegisteredEngine engine)
		{
			this.engine = engine;
		}

		[Fact]
		public void RegistrationGatesTheGameAndNamesAMissingModule()
		{
			Assert.IsType<COMException>(engine.BeforeRegistration);
			// Assert.Throws demands the exact type, so a subclass of Exception would fail here.
			Exception missing = Assert.Throws<Exception>(() => Game.RegisterComDll("Missing.dll"));
			Assert.Equal("Module not found: module Missing.dll was not found while trying to load it", missing.Message);
		}

		[Fact]
		public void ConstructorCreatesTheSaveFilesAndKeepsAnExistingOne()
		{
			string[] names = { "highscores.lua", "settings.lua", "bi_data.lua", "eaglepurchases.lua", "gamepurchases.lua", "episodepurchases.lua" };
			using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				foreach (string name in names)
				{
					store.DeleteFile(name);
				}
				// Written in advance so the test can show that the constructor leaves an existing
				// file unchanged.
				using (StreamWriter writer = new StreamWriter(store.CreateFile("settings.lua")))
				{
					writer.Write("root = { sound = 1 }");
				}

				new Game();

				Func<string, string> text = name =>
				{
					using (StreamReader reader = new StreamReader(store.OpenFile(name, FileMode.Open)))
					{
						return reader.ReadToEnd();
					}
				};
				Assert.Equal("\n", text("highscores.lua"));
				Assert.Equal("root = { sound = 1 }", text("settings.lua"));
				// names[2..] is the four files after highscores and settings; each newly created
				// one holds an empty root table.
				Assert.All(names[2..], name => Assert.Equal("root = {\n\n}\n\n", text(name)));
			}
		}

		[Fact]
		public void InitializeHandsTheConfigAndTheManifestsStoragePathToTheEngine()
		{
			Gpu.Run(device =>
			{
				string printed = Gpu.Printed(() => new Game().Initialize(new[] { "host", "levels.lua" }, new GraphicsDeviceProxy(device)));
				Assert.Contains("config: levels.lua\n", printed);
				Assert.Contains("storage: \\Applications\\Data\\6A1D0C52-3E8B-4F0A-9C1E-2B7D5F4A8C31\\Data\\IsolatedStore\n", printed);
			});
		}

		[Fact]
		public void UpdateTicksOncePerSecondKeepingTheCappedOvershootAndResetsTheCounters()
		{
			Gpu.Run(device =>
			{
				Game game = new Game();
				CircularDynamicVertexBuffer.DiscardCounter = 5;
				CircularDynamicIndexBuffer.DiscardCounter = 5;
				game.Update(0.6, 0.6);
				Assert.False(game.OncePerSecond);
				Assert.Equal(5, CircularDynamicVertexBuffer.DiscardCounter);

				// 1.35 s: a tick, and 0.2 s, not 0.35, carried over
				game.Update(0.75, 1.35);
				Assert.True(game.OncePerSecond);
				Assert.Equal(0, CircularDynamicVertexBuffer.DiscardCounter);
				Assert.Equal(0, CircularDynamicIndexBuffer.DiscardCounter);
				// The 0.2 carried over plus 0.79 makes 0.99, short of a second; the next 0.02
				// brings it to 1.01 and ticks.
				game.Update(0.79, 2.14);
				Assert.False(game.OncePerSecond);
				game.Update(0.02, 2.16);
				Assert.True(game.OncePerSecond);
			});
		}

		[Fact]
		public void KeysAndQuitReachTheEngine()
		{
			Gpu.Run(device =>
			{
				Game game = new Game();
				game.Initialize(new[] { "host", "levels.lua" }, new GraphicsDeviceProxy(device));
				Assert.Contains("SetKeyDown Back 1", Gpu.Printed(() => game.SetKeyDown(Keys.Back, true)));
				// SafeToQuit stays false until Quit has been passed to the engine.
				Assert.False(game.SafeToQuit());
				Assert.Contains("Quit", Gpu.Printed(game.Quit));
				Assert.True(game.SafeToQuit());
			});
		}
	}
}
