using System;
using System.Windows;
using System.Xml.Linq;
using System.Linq;
using Microsoft.Phone.InteropServices;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO.IsolatedStorage;
using System.IO;

// from: http://forums.create.msdn.com/forums/p/65240/407970.aspx#407970
using ComBridge = Microsoft.Phone.InteropServices.ComBridge;
using Fusion.Interop;
using Microsoft.Xna.Framework.Input;

namespace Fusion
{
	/// <summary>
	/// Managed host for the native game: registers its library, creates default save files and
	/// forwards frames, touches and keys.
	/// </summary>
	public class Game
	{
		/// <summary>
		/// Must succeed before a Game is created, since the constructor needs the registered class.
		/// </summary>
		public static void RegisterComDll(string dllFileName)
		{
			UInt32 result = 0;
			try 
			{
				result = ComBridge.RegisterComDll(dllFileName, new Guid(FusionGameGUID));
			} 
			catch (MethodAccessException)
			{
				// this exception occurs in case that reflection is not enabled for this app
				// most probably you didn't include /bt switch to rsgcc parameters
				throw;
			} 
			catch (System.Runtime.InteropServices.COMException)
			{ 
				// this call for some reason failed, most probably you haven't included at least one cs file in your solution
				// make sure that it's in the Compile section of WPAppManifest.xml file !
				throw; 
			}

			// A nonzero result is an HRESULT; known codes are turned into readable messages.
			if (result != 0)
			{
				string message;
				switch (result) {
				case 0x80070032:	// not supported, unknown, or unable to recover
					message = string.Format("Request not supported: DLL may be referencing an non-Mango-compatible library");
					break;
				case 0x80070057:	// invalid arguments
					message = string.Format("Invalid arguments: most likely you are missing a module definition file or the native dll. Are you sure you are using a unique name for the native DLL?");
					break;
				case 0x8007007e:	// module not found
					message = string.Format("Module not found: module {0} was not found while trying to load it", dllFileName);
					break;
				case 0x8000ffff:	// unexpected
					message = string.Format("Unexpected error occurred while trying to load {0}", dllFileName);
					break;
				default:
					message = string.Format("DLL registration failed with HRESULT: 0x{0:x}", result);
					break;
				}
				throw new Exception(message);
			}
		}

		public Game()
		{
			try
			{
				game = new FusionGameClass();
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				throw;
			}

			if (game == null)
			{
				throw new NullReferenceException();
			}

			// Creates every save file that is missing, so the native side can always open them.
			using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
			{
				if (!isoFile.FileExists("highscores.lua"))
				{
					using (IsolatedStorageFileStream isoFileStream = isoFile.CreateFile("highscores.lua"))
					{
						using (StreamWriter writer = new StreamWriter(isoFileStream))
						{
							writer.WriteLine("");
						}
					}
				}
				// Each of these starts as an empty "root" table.
				string[] config_files = { "settings", "bi_data", "eaglepurchases", "gamepurchases", "episodepurchases" };

				foreach (string config_file in config_files)
				{
					if (!isoFile.FileExists(config_file + ".lua"))
					{
						using (StreamWriter writer = new StreamWriter(isoFile.CreateFile(config_file + ".lua")))
						{
							writer.WriteLine("root = {");
							writer.WriteLine("");
							writer.WriteLine("}");
							writer.WriteLine("");
						}
					}
				}

			}
		}

		/// <summary>
		/// Builds the on-device path of the isolated store from the ProductID in the app manifest,
		/// or returns an empty string if no App element is found.
		/// </summary>
		string GetIsolatedStoragePath()
		{
			string path = string.Empty;

			XElement manifest = XElement.Load("WMAppManifest.xml");

			var q = from app in manifest.Descendants("App")
					select app;

			XElement productIdElement = q.SingleOrDefault<XElement>();

			if (productIdElement != null)
			{
				string productId = productIdElement.Attribute("ProductID").Value;

				//convert {guid} to guid
				productId = productId.TrimStart(new char[] { '{' });
				// The manifest keeps the id in braces, which the path must not contain.
				productId = productId.TrimEnd(new char[] { '}' });

				path = "\\Applications\\Data\\" + productId + "\\Data\\IsolatedStore";
			}

			return path;

		}

		/// <summary>
		/// args must have at least two entries; only args[1] is passed on.
		/// </summary>
		public void Initialize(string[] args, GraphicsDeviceProxy p)
		{
			proxy = p;
			try
			{
				// Presents once per display refresh.
				proxy.Device.PresentationParameters.PresentationInterval = Microsoft.Xna.Framework.Graphics.PresentInterval.One;

				game.Initialize(args[1], GetIsolatedStoragePath(), proxy, new ProxyFactory());
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// This is a helper function that returns true once every second
		/// It uses a flicker-preventing hysteresis function in calculating
		/// it's result. This means, that the result is not as precise as
		/// on first sight, but the motion looks smother.
		/// </summary>
		public bool OncePerSecond
		{
			get
			{
				return oncePerSecond;
			}
		}

		public void Update(double dt, double t)
		{
			updateCounter++;
			updateDtAcc += dt;
			secondCounter += dt;

			// calculate oncePerSecond state here
			if (secondCounter > 1.0)
			{
				oncePerSecond = true;
				// Keeps the overshoot, capped at 0.2 s, so the next tick comes early without a
				// burst: 1.35 s gives 0.2 and 1.1 gives 0.1.
				secondCounter = Math.Min(secondCounter - 1.0, 0.2);
			}
			else
			{
				oncePerSecond = false;
			}

			TouchCollection touches = TouchPanel.GetState();

			// Stationary and invalid touches send nothing to the game.
			foreach (var touch in touches)
			{
				switch (touch.State)
				{
					case TouchLocationState.Moved:
						game.TouchMoved(touch.Id, touch.Position.X, touch.Position.Y);
						break;
					case TouchLocationState.Pressed:
						game.TouchBegan(touch.Id, touch.Position.X, touch.Position.Y);
						break;
					case TouchLocationState.Released:
						game.TouchEnded(touch.Id, touch.Position.X, touch.Position.Y);
						break;
					default:
						// don't care.
						break;
				}
			}


			game.Update(dt, t);

			// Counters for discards, frames and time are reset once a second, so they always cover
			// about the last second.
			if (OncePerSecond)
			{
				// we will reset the discard counters here only
				CircularDynamicIndexBuffer.DiscardCounter = 0;
				CircularDynamicVertexBuffer.DiscardCounter = 0;
				drawCounter = 0;
				updateCounter = 0;
				updateDtAcc = 0;
				drawDtAcc = 0;
			}
		}
		public void Draw(double dt, double t)
		{
			drawCounter++;
			drawDtAcc += dt;

			game.Draw(dt, t);
		}
		public void Quit()
		{
			game.Quit();
		}
		public bool SafeToQuit()
		{
			return (game.SafeToQuit() != 0);
		}
		public void SetKeyDown(Microsoft.Xna.Framework.Input.Keys key, bool down)
		{
			// Assumes both key enums use the same numeric values.
			game.SetKeyDown((XnaInputKey)key, System.Convert.ToSByte(down));
		}

		public void activate()
		{
			game.Activate();
		}

		public void deactivate()
		{
			game.Deactivate();
		}

		const string FusionGameGUID = "1CE62B6D-6135-475D-8DAD-C291AD7B89BB";
		FusionGame game;
		GraphicsDeviceProxy proxy;
		bool oncePerSecond;

		double secondCounter;
		int updateCounter;
		int drawCounter;
		double updateDtAcc, drawDtAcc;

	}
}
