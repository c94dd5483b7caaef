/*
 * Tests the rules of play by reaching GSS3KGame's private fields through Harness reflection and
 * stepping it frame by frame. Held keys and the stick move the player inside the area, enemy waves
 * spawn on a timer, powerups apply on contact, and touching ships damage each other and pass on
 * score. Play tests end by tapping Escape, which terminates the state; the rest drive Spaceship,
 * GameObject, weapons or Run directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Frameworkv3;
using Xunit;
using static GSS3K.Tests.Harness;

namespace GSS3K.Tests
{
	/// <summary>
	/// The rules of play: movement, waves, powerups, ships colliding, and what they rest on.
	/// </summary>
	public class PlayTests
	{
		[Fact]
		public void HeldKeysMoveThePlayerAtItsSpeedInsideTheArea()
		{
			Run(game =>
			{
				GSS3KGame play = PlayWithoutEnemies();
				Spaceship player = Field<Spaceship>(play, "player");
				Frameworkv3.Timer timer = Field<Frameworkv3.Timer>(play, "timer");
				// A stick pushed fully right, and both right keys held, still give one Speed.
				Call(play, "JoyMoveX", 10000);
				// Right and D both push right, and W pushes up, so the player should move
				// diagonally.
				Keys[] held = { Keys.Right, Keys.D, Keys.W };
				foreach (Keys key in held)
					Send(game, WM_KEYDOWN, key);
				Assert.Null(Frame(play));
				float x = player.X, y = player.Y, time = timer.Time();
				Frames(play, 0.5);
				// Expected distance is Speed times game time passed: at Speed 200 over 0.5 s that
				// is 100, accepted from 85 to 115 on each axis.
				float moved = player.Speed*(timer.Time() - time);
				Assert.InRange(player.X - x, moved*0.85f, moved*1.15f);
				// Up lowers Y, so the upward distance is the old Y minus the new.
				Assert.InRange(y - player.Y, moved*0.85f, moved*1.15f);

				// Placed one unit inside the corner and still pushed outward, the player must stop
				// exactly at 320 and -240.
				player.X = 319;
				player.Y = -239;
				Assert.Null(Frames(play, 0.1));
				Assert.Equal(320, player.X);
				Assert.Equal(-240, player.Y);
				foreach (Keys key in held)
					Send(game, WM_KEYUP, key);
				// The stick is centred again so it does not move the player in later frames.
				Call(play, "JoyMoveX", 0);
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void WavesComeFromTheTopThreeToSixSecondsApart()
		{
			Run(game =>
			{
				GSS3KGame play = new GSS3KGame();
				ArrayList ships = Field<ArrayList>(play, "ships");
				Frameworkv3.Timer timer = Field<Frameworkv3.Timer>(play, "timer");
				Assert.Null(Frame(play));
				for (int wave = 0; wave < 8; wave++)
				{
					// Until nextwave comes, frames add no ships.
					int before = ships.Count;
					Assert.Null(Frame(play));
					Assert.Equal(before, ships.Count);
					// The next wave is due 3 to 6 seconds on; 2.8 allows for time that has already
					// passed since it was set.
					float next = Field<float>(play, "nextwave") - timer.Time();
					Assert.InRange(next, 2.8f, 6f);
					// Index 0 is kept since that is the player; the enemies are cleared so the
					// next wave can be counted.
					ships.RemoveRange(1, ships.Count - 1);
					// Setting nextwave to now makes the next frame spawn a wave.
					SetField(play, "nextwave", timer.Time());
					Assert.Null(Frame(play));
					// A wave brings 1 to 6 enemies, so with the player the list holds 2 to 7.
					Assert.InRange(ships.Count, 2, 7);
					// Every new enemy starts above the top, between -620 and -480, falling at 200.
					Assert.All(ships.Cast<Spaceship>().Skip(1), s => Assert.True(s.Y < -480 && s.Y > -620 && s.VY == 200));
				}
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void FlyingIntoAPowerupAppliesItAndTakesItAwayWithABloop()
		{
			Run(game =>
			{
				GSS3KGame play = PlayWithoutEnemies();
				Spaceship player = Field<Spaceship>(play, "player");
				ArrayList powerups = Field<ArrayList>(play, "powerups");
				player.Shields = 0;
				player.Energy = 70;
				// Its own list: clones of the loader's player share theirs, which the other tests fill.
				SetField(player, "weapons", new ArrayList { new LaserWeapon() });
				// Each powerup is paired with the check it must pass: energy 70 goes to 90, then
				// caps at 100 rather than 110; shields go from 0 to 1; speed rises by 50; and a
				// weapon powerup adds a second weapon while the laser stays current.
				var cases = new List<Tuple<Powerup, Func<bool>>>
				{
					Tuple.Create((Powerup)new EnergyPowerup(), (Func<bool>)(() => player.Energy == 90)),
					Tuple.Create((Powerup)new EnergyPowerup(), (Func<bool>)(() => player.Energy == 100)),
					Tuple.Create((Powerup)new ShieldPowerup(), (Func<bool>)(() => player.Shields == 1)),
					Tuple.Create((Powerup)new SpeedPowerup(), (Func<bool>)(() => player.Speed == GameObjectLoader.Player.Speed + 50)),
					Tuple.Create((Powerup)new WeaponPowerup(), (Func<bool>)(() => player.CurrentWeapon is LaserWeapon && player.WeaponCount == 2)),
				};
				foreach (var powerup in cases)
				{
					// Stopped first, so playing afterwards proves this pickup made the bloop.
					GameObjectLoader.Bloops[0].Stop();
					// Placed on the player so the next frame picks it up.
					powerup.Item1.X = player.X;
					powerup.Item1.Y = player.Y;
					powerups.Add(powerup.Item1);
					Assert.Null(Frame(play));
					Assert.True(powerup.Item2(), powerup.Item1.GetType().Name);
					Assert.Empty(powerups);
					Assert.True(GameObjectLoader.Bloops[0].Status.Playing);
				}
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void ShipsThatCollideTakeTwiceTheOthersEnergyAndTheSurvivorScores()
		{
			Run(game =>
			{
				GSS3KGame play = PlayWithoutEnemies();
				Spaceship player = Field<Spaceship>(play, "player");
				ArrayList ships = Field<ArrayList>(play, "ships");
				player.Shields = 0.5f;
				// With shields at 0.5 the player loses twice 15, halved: 100 minus 15 leaves 85.
				Spaceship enemy = Ram(player, ships, GameObjectLoader.Enemy2);
				Assert.Null(Frame(play));
				Assert.Equal(100 - 2*15*0.5f, player.Energy, 3);
				Assert.DoesNotContain(enemy, ships.Cast<Spaceship>());
				// The wreck's score, 20, is multiplied by the SpriteScore option.
				Assert.Equal(20*Game.options.SpriteScore, player.Score);

				// A ship that survives the crash gets the score of the player it destroyed. The wreck
				// may have dropped a powerup on the player, which would refill its energy.
				Field<ArrayList>(play, "powerups").Clear();
				// Energy 10 means the player dies in this crash and the enemy takes twice 10,
				// dropping from 100 to 80.
				player.Shields = 0;
				player.Energy = 10;
				player.Score = 7;
				enemy = Ram(player, ships, GameObjectLoader.Enemy0);
				enemy.Energy = 100;
				Assert.Null(Frame(play));
				Assert.Equal(80, enemy.Energy);
				// The enemy keeps its own 10 and gains the player's 7 times SpriteScore.
				Assert.Equal(10 + 7*Game.options.SpriteScore, enemy.Score);
				Assert.DoesNotContain(player, ships.Cast<Spaceship>());
				// With the player gone, the next frame pauses play for the loss.
				Assert.Null(Frame(play));
				Assert.True(play.Paused);
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		/// <summary>
		/// An enemy that will not fire, put on the player.
		/// </summary>
		private static Spaceship Ram(Spaceship player, ArrayList ships, Spaceship template)
		{
			Spaceship enemy = (Spaceship)template.Clone();
			enemy.X = player.X;
			enemy.Y = player.Y;
			// The fire time is never reached, so no enemy shot changes the energies being checked.
			enemy.NextFire = float.MaxValue;
			ships.Add(enemy);
			return enemy;
		}

		[Fact]
		public void ShieldsCutDamageAndWearEnergyStaysInsideItsBounds()
		{
			// Starts with 80 energy and shields of 0.5.
			Spaceship ship = new Spaceship(80, 0, 0.5f, 0);
			// Lowering energy by 20 is a hit: the shields halve it to 10, leaving 70, and wear
			// from 0.5 to 0.48.
			ship.Energy = 60;
			Assert.Equal(70, ship.Energy);
			Assert.Equal(0.48f, ship.Shields, 4);
			// A gain is capped at 100 and leaves the shields unworn.
			ship.Energy = 150;
			Assert.Equal(100, ship.Energy);
			Assert.Equal(0.48f, ship.Shields, 4);
			Assert.False(ship.Destroyed);

			// Shields are held between 0 and 1 and energy at no less than 0, and zero energy
			// destroys the ship.
			ship.Shields = -1;
			Assert.Equal(0, ship.Shields);
			ship.Energy = -500;
			Assert.Equal(0, ship.Energy);
			Assert.Equal(0, ship.Shields);
			Assert.True(ship.Destroyed);
			ship.Shields = 3;
			Assert.Equal(1, ship.Shields);
		}

		[Fact]
		public void FiringWaitsForTheDelay()
		{
			Run(game =>
			{
				Spaceship ship = new Spaceship(100, 0, 0, 0);
				// A ship without weapons fires nothing.
				Assert.Null(ship.Fire(0));
				ship.AddWeapon(new LaserWeapon());
				float delay = ship.CurrentWeapon.Delay;
				// Firing at time 2 sets the next fire time to 2 plus the delay; 90% of the way
				// there is still too soon.
				Assert.NotNull(ship.Fire(2));
				Assert.Equal(2 + delay, ship.NextFire);
				Assert.Null(ship.Fire(2 + delay*0.9f));
				Assert.NotNull(ship.Fire(2 + delay));
			});
		}

		[Fact]
		public void MoveAddsTheAccelerationBeforeMoving()
		{
			GameObject o = new GameObject();
			o.X = 1;
			o.Y = 2;
			o.VX = 10;
			o.VY = -4;
			o.AX = 2;
			o.AY = 4;
			// Velocity is updated first: VX becomes 10 + 2*0.5 = 11, so X is 1 + 11*0.5 = 6.5; VY
			// becomes -2, so Y is 2 - 1 = 1.
			o.Move(0.5f);
			Assert.Equal(11, o.VX);
			Assert.Equal(-2, o.VY);
			Assert.Equal(6.5f, o.X);
			Assert.Equal(1, o.Y);
		}

		[Fact]
		public void RunReplacesPushesAndPopsStatesUntilNoneIsLeft()
		{
			Run(game =>
			{
				List<string> frames = new List<string>();
				Scripted c = new Scripted("C", frames, new GameStateChange(true, null));
				Scripted b = new Scripted("B", frames, new GameStateChange(true, c));
				// A stays once, pushes B, then ends; B is replaced by C; C just ends.
				Scripted a = new Scripted("A", frames, null, new GameStateChange(false, b), new GameStateChange(true, null));
				Call(game, "AddState", a);
				game.Run();
				// A stays (A), pushes B (A), B gives way to C (B), C pops (C), A runs again and
				// ends (A).
				Assert.Equal("AABCA", string.Concat(frames));
			});
		}

		/// <summary>
		/// A state that hands Run the changes it was given, one a frame.
		/// </summary>
		private class Scripted : GameState
		{
			private string name;
			private List<string> frames;
			/// <summary>
			/// One change is handed out per frame; Dequeue throws when it runs out, so any extra
			/// frame fails the test.
			/// </summary>
			private Queue<GameStateChange> changes;

			public Scripted(string name, List<string> frames, params GameStateChange[] changes)
			{
				this.name = name;
				this.frames = frames;
				this.changes = new Queue<GameStateChange>(changes);
			}

			protected override void CustomRender()
			{
			}

			public override GameStateChange ProcessFrame()
			{
				frames.Add(name);
				return changes.Dequeue();
			}
		}
	}
}
