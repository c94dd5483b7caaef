using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Frameworkv3;
using Xunit;

// The game keeps its devices and options in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GSS3K.Tests
{
	/// <summary>
	/// Runs the tests on one thread, which owns the game window as Main's thread does, and sets
	/// the game up the way Main does.
	/// </summary>
	public static class Harness
	{
		public const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

		private static BlockingCollection<Action> work = new BlockingCollection<Action>();
		private static Game game;
		private static Microsoft.DirectX.Direct3D.Device graphics;

		static Harness()
		{
			Thread ui = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
		}

		/// <summary>
		/// Runs the test body on the window's thread, with the game started.
		/// </summary>
		public static void Run(Action<Game> test)
		{
			ExceptionDispatchInfo error = null;
			using (ManualResetEvent done = new ManualResetEvent(false))
			{
				work.Add(() =>
				{
					try { test(Start()); }
					catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
					done.Set();
				});
				done.WaitOne();
			}
			if (error != null)
				error.Throw();
		}

		/// <summary>
		/// Main's start, with OK pressed in Setup; again after a test ran Main, which disposes
		/// the device.
		/// </summary>
		private static Game Start()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			if (game == null || Game.devices.Graphics != graphics)
			{
				Setup setup = new Setup(Game.options);
				setup.Show();
				setup.AcceptButton.PerformClick();
				game = new Game();
				Game.devices.Initialize(Game.options, game);
				Game.InitializeGlobalResources();
				GameObjectLoader.LoadEverything(Game.options.SpriteSet, Game.options.SpriteSpeed, Game.options.SpriteSize);
				game.Show();
				graphics = Game.devices.Graphics;
			}
			game.Activate();
			game.Focus();
			for (int i = 0; i < 500 && !game.Focused; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return game;
		}

		/// <summary>
		/// Sends a window message to the game window as the keyboard and mouse devices read it.
		/// </summary>
		public static void Send(Form window, int msg, Keys key, int xkeycode = 0)
		{
			Message m = Message.Create(window.Handle, msg, (IntPtr)(int)key, (IntPtr)(xkeycode << 16));
			Application.FilterMessage(ref m);
		}

		/// <summary>
		/// One frame of Game.Run.
		/// </summary>
		public static GameStateChange Frame(GameState state)
		{
			state.Render();
			state.ProcessInput();
			return state.ProcessFrame();
		}

		/// <summary>
		/// Presses the key for a frame and releases it; returns the frame after the release.
		/// </summary>
		public static GameStateChange Tap(GameState state, Keys key, int xkeycode = 0)
		{
			Send(game, WM_KEYDOWN, key, xkeycode);
			Assert.Null(Frame(state));
			Send(game, WM_KEYUP, key, xkeycode);
			return Frame(state);
		}

		/// <summary>
		/// Runs frames for the given seconds; returns the last change, if any.
		/// </summary>
		public static GameStateChange Frames(GameState state, double seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			GameStateChange change = null;
			while (DateTime.Now < end && change == null)
				change = Frame(state);
			return change;
		}

		/// <summary>
		/// A game past its first frame, with its first wave and their shots taken away.
		/// </summary>
		public static GSS3KGame PlayWithoutEnemies()
		{
			GSS3KGame play = new GSS3KGame();
			Assert.Null(Frame(play));
			ArrayList ships = Field<ArrayList>(play, "ships");
			ships.RemoveRange(1, ships.Count - 1);
			Field<ArrayList>(play, "projectiles").Clear();
			return play;
		}

		public static Color Pixel(int x, int y)
		{
			return Game.devices.Graphics.BackBuffer.GetPixel(x, y);
		}

		/// <summary>
		/// A private field of the game's own classes, for what only the screen would show.
		/// </summary>
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static void SetField(object owner, string name, object value)
		{
			owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
		}

		/// <summary>
		/// Calls a protected or private method of the game's own classes.
		/// </summary>
		public static object Call(object owner, string name, params object[] args)
		{
			return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
		}
	}
}
