/*
 * Checks the states that Game.Run drives and how each one hands control on. Main is run for real,
 * with a WinForms timer that clicks through Setup and sends keys; the other tests step one state
 * at a time through the Harness helpers and judge it by the GameStateChange it returns, the pixels
 * it draws and the music left playing. A null change keeps the state; Terminated with a NextState
 * replaces it; a NextState without Terminated pushes it on top; Terminated with none pops it. The
 * last test times the pausable Timer with real sleeps.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Frameworkv3;
using Xunit;
using static GSS3K.Tests.Harness;

namespace GSS3K.Tests
{
	/// <summary>
	/// The states that Game.Run drives, from the Setup dialog to quitting.
	/// </summary>
	public class GameStateTests
	{
		[Fact]
		public void MainRunsFromSetupThroughSplashIntroAndPlayToEscape()
		{
			Run(started =>
			{
				// Shared with the tick handler, which fills them in while Main runs; the asserts
				// read them once Main has returned.
				string error = null;
				Game game = null;
				bool setupseen = false, musicplayed = false, disposed = false;
				int step = 0;
				// A WinForms timer raises Tick through the thread's message loop, so it can drive
				// the game while Main blocks below, as long as Main's loop keeps pumping messages.
				System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer();
				driver.Interval = 150;
				driver.Tick += (sender, e) =>
				{
					// The harness's own form is left out, so only windows opened by Main are seen.
					Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != started).ToArray();
					// Any other visible window is taken as an error box: its title and control
					// texts go into error for the final assert, and it is closed so it does not
					// hold up the run.
					foreach (Form box in forms.Where(f => !(f is Setup) && !(f is Game)))
					{
						error = box.Text + ": " + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text));
						box.Close();
					}
					Setup setup = forms.OfType<Setup>().FirstOrDefault();
					// Setup comes first; clicking its accept button moves Main on, and return
					// keeps this tick from counting game steps.
					if (setup != null)
					{
						setupseen = true;
						setup.AcceptButton.PerformClick();
						return;
					}
					// The game form is caught once, and its device's Disposing event is hooked to
					// prove the device is released when the game ends.
					if (game == null && (game = forms.OfType<Game>().FirstOrDefault()) != null)
						Game.devices.Graphics.Disposing += (o, a) => disposed = true;
					if (game == null)
						return;
					// Steps count ticks after the game window appeared, about 150 ms apart, so
					// step 60 is roughly nine seconds in.
					step++;
					// Space skips the splash, then the intro; Escape quits play.
					if (step == 1 || step == 3)
						Send(game, WM_KEYDOWN, Keys.Space);
					if (step == 2 || step == 4)
						Send(game, WM_KEYUP, Keys.Space);
					// By step 6 play has begun, so its music should be playing before Escape ends
					// it.
					if (step == 6)
					{
						musicplayed = GameObjectLoader.Music[0].Status.Playing;
						Send(game, WM_KEYDOWN, Keys.Escape);
					}
					if (step == 7)
						Send(game, WM_KEYUP, Keys.Escape);
					// A watchdog: if Escape did not end the game, the window is closed so Main
					// returns and the error fails the test instead of hanging it.
					if (step == 60)
					{
						error = "Escape did not end the game";
						game.Close();
					}
				};
				driver.Start();
				// Main is private and static, so it is reached by reflection; Invoke returns only
				// when Main does.
				typeof(Game).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
				driver.Stop();

				Assert.Null(error);
				Assert.True(setupseen);
				Assert.Equal("GENERIC SPACE SHOOTER 3000", game.Text);
				Assert.Equal(new System.Drawing.Size(800, 600), game.ClientSize);
				Assert.False(game.MaximizeBox);
				Assert.True(musicplayed);
				// Ending play must stop the music as well as dispose the device.
				Assert.False(GameObjectLoader.Music[0].Status.Playing);
				Assert.True(disposed);
			});
		}

		[Fact]
		public void ClosingTheWindowEndsRun()
		{
			Run(game =>
			{
				// AddState is private; a help state is used because it would otherwise wait for a
				// key.
				Call(game, "AddState", new GSS3KHelp());
				// BeginInvoke queues the close until Run is pumping messages, so Run must notice
				// the closed window and return.
				game.BeginInvoke((Action)game.Close);
				game.Run();
				Assert.True(game.Visible);
				((Stack)typeof(Game).GetField("states", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			});
		}

		[Fact]
		public void SplashEndsOnAKeyOrMouseReleaseOrAfterThreeSeconds()
		{
			Run(game =>
			{
				GSS3KStartup splash = new GSS3KStartup();
				// A null change means the splash stays; the centre pixel shows its background
				// colour.
				Assert.Null(Frame(splash));
				Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 96), Pixel(400, 300));
				// Any key release ends the splash, even one with no meaning elsewhere.
				Assert.IsType<GSS3KIntro>(Tap(splash, Keys.Q).NextState);

				splash = new GSS3KStartup();
				// A mouse button held down alone does not end it; the release does, and the change
				// replaces the splash with the intro.
				Send(game, WM_LBUTTONDOWN, 0);
				Assert.Null(Frame(splash));
				Send(game, WM_LBUTTONUP, 0);
				GameStateChange change = Frame(splash);
				Assert.True(change.Terminated);
				Assert.IsType<GSS3KIntro>(change.NextState);

				splash = new GSS3KStartup();
				// 2.8 seconds is short of the three-second limit, and 0.5 more carries it to 3.3,
				// past it.
				Assert.Null(Frames(splash, 2.8));
				Assert.IsType<GSS3KIntro>(Frames(splash, 0.5).NextState);
			});
		}

		[Fact]
		public void IntroTypesOneCharacterATenthOfASecondWithABeep()
		{
			Run(game =>
			{
				GSS3KIntro intro = new GSS3KIntro();
				// The first frame types one character and starts the beep.
				Assert.Null(Frame(intro));
				Assert.Equal(".", Field<string>(intro, "message"));
				Assert.True(Field<Microsoft.DirectX.DirectSound.SecondaryBuffer>(intro, "beep").Status.Playing);
				// At one character every 0.1 s, the first one plus 0.5 s makes 6 characters; 5 to
				// 7 allows for frame timing.
				Assert.Null(Frames(intro, 0.5));
				intro.Render();
				string message = Field<string>(intro, "message");
				Assert.InRange(message.Length, 5, 7);
				// xUnit takes the expected prefix first, so this checks that message is a prefix
				// of the full line.
				Assert.StartsWith(message, "... INCOMING TRANSMISSION");
				// Bright red in a box round the centre shows the typed text was drawn.
				int lit = 0;
				for (int x = 340; x < 460; x++)
					for (int y = 290; y < 310; y++)
						if (Pixel(x, y).R > 128)
							lit++;
				Assert.True(lit > 0);

				// Enter skips the rest of the intro and replaces it with play.
				GameStateChange change = Tap(intro, Keys.Enter);
				Assert.True(change.Terminated);
				Assert.IsType<GSS3KGame>(change.NextState);
				// Stopped here so the music does not carry into other tests.
				GameObjectLoader.Music[0].Stop();
			});
		}

		[Fact]
		public void HelpPausesTheGameUntilP()
		{
			Run(game =>
			{
				GSS3KGame play = new GSS3KGame();
				// F1 pushes help over play without ending it, pausing play and stopping its music.
				Assert.Null(Frame(play));
				GameStateChange change = Tap(play, Keys.F1);
				Assert.False(change.Terminated);
				GSS3KHelp help = Assert.IsType<GSS3KHelp>(change.NextState);
				Assert.True(play.Paused);
				Assert.False(GameObjectLoader.Music[0].Status.Playing);

				Assert.Null(Frame(help));
				// The help screen's own background colour at the centre.
				Assert.Equal(System.Drawing.Color.FromArgb(40, 40, 72), Pixel(400, 300));
				// Space pops help, leaving play underneath.
				change = Tap(help, Keys.Space);
				Assert.True(change.Terminated);
				Assert.Null(change.NextState);

				// Closing help does not resume play; only P does, and the music comes back
				// looping.
				Assert.Null(Frames(play, 0.1));
				Assert.True(play.Paused);
				Assert.Null(Tap(play, Keys.P));
				Assert.False(play.Paused);
				Assert.True(GameObjectLoader.Music[0].Status.Looping);
				// Escape ends play and stops the music.
				Assert.True(Tap(play, Keys.Escape).Terminated);
				Assert.False(GameObjectLoader.Music[0].Status.Playing);
			});
		}

		[Fact]
		public void PauseStopsTheGameTimeMovementAndMusic()
		{
			Run(game =>
			{
				GSS3KGame play = new GSS3KGame();
				Spaceship player = Field<Spaceship>(play, "player");
				Frames(play, 0.1);
				// Losing focus pauses play just as help does.
				play.LostFocus();
				Assert.True(play.Paused);
				Assert.False(GameObjectLoader.Music[0].Status.Playing);
				// While paused, game time and the player's position stay fixed even with Right
				// held for 0.3 s.
				float time = Field<Frameworkv3.Timer>(play, "timer").Time();
				float x = player.X;
				Send(game, WM_KEYDOWN, Keys.Right);
				Frames(play, 0.3);
				Assert.Equal(time, Field<Frameworkv3.Timer>(play, "timer").Time());
				Assert.Equal(x, player.X);

				// After P, Right held for 0.2 s must move the player over 20 units; at a Speed of
				// 200 it should cover about 40.
				Assert.Null(Tap(play, Keys.P));
				Assert.False(play.Paused);
				Assert.True(GameObjectLoader.Music[0].Status.Playing);
				Send(game, WM_KEYDOWN, Keys.Right);
				Frames(play, 0.2);
				Assert.True(player.X > x + 20);
				// Released so the held key does not leak into Escape or other tests.
				Send(game, WM_KEYUP, Keys.Right);
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void NAfterAWinOrALossStartsTheIntroAgain()
		{
			Run(game =>
			{
				GSS3KGame play = new GSS3KGame();
				// N does nothing while the game is still being played.
				Assert.Null(Tap(play, Keys.N));
				// A score of 500 wins on the next frame, which pauses play for good.
				Field<Spaceship>(play, "player").Score = 500;
				Assert.Null(Frames(play, 0.1));
				Assert.True(play.Paused);
				// P cannot resume a game that has been won.
				Assert.Null(Tap(play, Keys.P));
				Assert.True(play.Paused);
				// The win message is lime with no red, checked over the middle of the screen.
				Assert.True(MessagePixels(play, 0, 255, 0) > 50);
				Assert.Equal(0, MessagePixels(play, 255, 0, 0));
				// N then starts the intro again in place of play.
				Assert.IsType<GSS3KIntro>(HoldN(game, play).NextState);

				play = new GSS3KGame();
				Spaceship player = Field<Spaceship>(play, "player");
				// No shields and no energy loses the game, shown in red with no lime.
				player.Shields = 0;
				player.Energy = 0;
				Assert.Null(Frames(play, 0.1));
				Assert.True(play.Paused);
				Assert.Null(Tap(play, Keys.P));
				Assert.True(play.Paused);
				Assert.True(MessagePixels(play, 255, 0, 0) > 50);
				Assert.Equal(0, MessagePixels(play, 0, 255, 0));
				Assert.IsType<GSS3KIntro>(HoldN(game, play).NextState);
			});
		}

		/// <summary>
		/// Pixels of the message's colour (WINNER! lime, YOU FAIL! red) in the middle of the screen.
		/// </summary>
		private static int MessagePixels(GSS3KGame play, int r, int g, int b)
		{
			// Renders one frame and counts exact matches in a 400 by 120 box round the centre.
			play.Render();
			int lit = 0;
			for (int x = 200; x < 600; x++)
				for (int y = 240; y < 360; y++)
					if (Pixel(x, y) == System.Drawing.Color.FromArgb(r, g, b))
						lit++;
			return lit;
		}

		private static GameStateChange HoldN(Game game, GSS3KGame play)
		{
			// N is held over a single frame, since the state reads the key as held while the frame
			// runs, and then released.
			Send(game, WM_KEYDOWN, Keys.N);
			GameStateChange change = Frame(play);
			Send(game, WM_KEYUP, Keys.N);
			Assert.True(change.Terminated);
			return change;
		}

		[Fact]
		public void LosingFocusReleasesTheKeysUntilItReturns()
		{
			Run(game =>
			{
				GSS3KHelp help = new GSS3KHelp();
				// Space held while focused is not yet a release, so help stays.
				Send(game, WM_KEYDOWN, Keys.Space);
				Assert.Null(Frame(help));
				// Losing focus releases held keys, and that release ends help.
				help.LostFocus();
				Assert.NotNull(Frame(help));

				help = new GSS3KHelp();
				// Keys pressed while unfocused are ignored until focus returns, after which a tap
				// of Space works again.
				help.LostFocus();
				Send(game, WM_KEYDOWN, Keys.Space);
				Assert.Null(Frame(help));
				help.GotFocus();
				Assert.NotNull(Tap(help, Keys.Space));
			});
		}

		[Fact]
		public void TimerLeavesPausedTimeOut()
		{
			Frameworkv3.Timer timer = new Frameworkv3.Timer();
			Thread.Sleep(100);
			// Elapsed counts from construction here, with slack for slow sleeps.
			Assert.InRange(timer.Elapsed(), 0.09f, 0.4f);
			timer.Pause();
			Thread.Sleep(300);
			// Time is read once paused and again 300 ms later, and must not have moved.
			float paused = timer.Time();
			Thread.Sleep(300);
			Assert.Equal(paused, timer.Time());
			timer.Unpause();
			Thread.Sleep(100);
			// Counting the 0.6 seconds paused would put both past these bounds.
			Assert.InRange(timer.Elapsed(), 0.09f, 0.55f);
			Assert.InRange(timer.Time(), 0.18f, 0.75f);
		}
	}
}
