using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Example
{
	/// <summary>
	/// Does the phone app's part: registers the engine, creates Fusion.Game and drives it each
	/// frame. The mouse stands for the touch screen and Escape for the Back key.
	/// </summary>
	class Host : Game
	{
		readonly GraphicsDeviceManager graphics;
		readonly Fusion.Game game;
		readonly string config;
		bool quitting;

		Host(string config)
		{
			graphics = new GraphicsDeviceManager(this);
			IsMouseVisible = true;
			TouchPanel.EnableMouseTouchPoint = true;
			this.config = config;
			Fusion.Game.RegisterComDll("FusionNative.dll");
			game = new Fusion.Game();
		}

		protected override void Initialize()
		{
			base.Initialize();
			game.Initialize(new[] { "Example", config }, new Fusion.GraphicsDeviceProxy(GraphicsDevice));
		}

		// DesktopGL turns no mouse input into touches, so the host hands the mouse's presses to the
		// touch panel as the platform does for a screen's; EnableMouseTouchPoint lets them through.
		static readonly MethodInfo addTouchEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static, null,
			new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);
		MouseState lastMouse;

		void MouseToTouch()
		{
			MouseState mouse = Mouse.GetState();
			bool down = mouse.LeftButton == ButtonState.Pressed, wasDown = lastMouse.LeftButton == ButtonState.Pressed;
			if (down != wasDown || (down && mouse.Position != lastMouse.Position))
			{
				TouchLocationState state = !wasDown ? TouchLocationState.Pressed : down ? TouchLocationState.Moved : TouchLocationState.Released;
				addTouchEvent.Invoke(null, new object[] { 1, state, mouse.Position.ToVector2(), true });
			}
			lastMouse = mouse;
		}

		protected override void Update(GameTime gameTime)
		{
			MouseToTouch();
			game.SetKeyDown(Keys.Back, Keyboard.GetState().IsKeyDown(Keys.Escape));
			game.Update(gameTime.ElapsedGameTime.TotalSeconds, gameTime.TotalGameTime.TotalSeconds);
			if (quitting && game.SafeToQuit())
			{
				Exit();
			}
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			game.Draw(gameTime.ElapsedGameTime.TotalSeconds, gameTime.TotalGameTime.TotalSeconds);
			base.Draw(gameTime);
		}

		protected override void OnActivated(object sender, EventArgs args)
		{
			game.activate();
			base.OnActivated(sender, args);
		}

		protected override void OnDeactivated(object sender, EventArgs args)
		{
			game.deactivate();
			base.OnDeactivated(sender, args);
		}

		/// <summary>
		/// Closing the window asks the engine to quit; the program ends once it is safe to.
		/// </summary>
		protected override void OnExiting(object sender, ExitingEventArgs args)
		{
			if (!game.SafeToQuit())
			{
				quitting = true;
				game.Quit();
				args.Cancel = !game.SafeToQuit();
			}
			base.OnExiting(sender, args);
		}

		static void Main(string[] args)
		{
			using (Host host = new Host(args.Length > 0 ? args[0] : "config.lua"))
			{
				host.Run();
			}
		}
	}
}
