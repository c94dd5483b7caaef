/*
 * Tests firing for the player and for enemies, and what each weapon kind fires. Play tests step a
 * GSS3KGame and inspect its private projectile and ship lists; the rest call weapons and ships
 * directly. Sounds are stopped before each check so that Playing proves the step under test
 * started them.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Frameworkv3;
using Microsoft.DirectX.DirectSound;
using Xunit;
using static GSS3K.Tests.Harness;

namespace GSS3K.Tests
{
	/// <summary>
	/// Firing, for the player and the enemies, and the weapon kinds.
	/// </summary>
	public class WeaponTests
	{
		[Fact]
		public void HoldingSpaceFiresTheCurrentWeaponUpAtItsRate()
		{
			Run(game =>
			{
				GSS3KGame play = new GSS3KGame();
				Spaceship player = Field<Spaceship>(play, "player");
				ArrayList projectiles = Field<ArrayList>(play, "projectiles");
				Send(game, WM_KEYDOWN, Keys.Space);
				Assert.Null(Frame(play));
				// One frame with Space held fires exactly one player shot, laser sound 0, from the
				// player's X, moving straight up.
				Projectile first = projectiles.Cast<Projectile>().Single(p => p.Owner == player);
				Assert.True(GameObjectLoader.FiringSounds[0].Status.Playing);
				Assert.Same(GameObjectLoader.Laser.Texture, first.Texture);
				Assert.Equal(player.X, first.X);
				Assert.True(first.VY < 0 && first.VX == 0 && first.Damage > 0);

				// The second shot comes when the delay has run, and not before.
				float due = player.NextFire;
				Frameworkv3.Timer timer = Field<Frameworkv3.Timer>(play, "timer");
				// Frames run until a second shot appears, capped one second past its due time so a
				// missing shot fails instead of looping.
				while (projectiles.Cast<Projectile>().Count(p => p.Owner == player) == 1 && timer.Time() < due + 1)
					Assert.Null(Frame(play));
				Assert.Equal(2, projectiles.Cast<Projectile>().Count(p => p.Owner == player));
				// The next fire time moves on by one delay.
				Assert.True(player.NextFire >= due + player.CurrentWeapon.Delay - 0.001f);
				// The first shot has travelled over 100 units up by then.
				Assert.True(first.Y < player.Y - 100);
				Send(game, WM_KEYUP, Keys.Space);
				// Once Space is released, no more shots come.
				Frames(play, 0.4);
				Assert.Equal(2, projectiles.Cast<Projectile>().Count(p => p.Owner == player));
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void EnemyShotsFlyDownAndHurtOnlyThePlayerThroughItsShields()
		{
			Run(game =>
			{
				GSS3KGame play = PlayWithoutEnemies();
				Spaceship player = Field<Spaceship>(play, "player");
				ArrayList ships = Field<ArrayList>(play, "ships");
				ArrayList projectiles = Field<ArrayList>(play, "projectiles");

				Spaceship enemy = (Spaceship)GameObjectLoader.Enemy0.Clone();
				enemy.X = -200;
				enemy.Y = -200;
				Spaceship other = (Spaceship)GameObjectLoader.Enemy0.Clone();
				other.X = 200;
				other.Y = -200;
				ships.Add(enemy);
				ships.Add(other);
				// Enemy shots fly down, belong to the enemy and keep its angle.
				Projectile[] shots = enemy.Fire(0);
				Assert.True(shots.All(p => p.Owner == enemy && p.VY > 0 && p.Angle == enemy.Angle));
				// Copies placed on the player and on the other enemy, so one frame tests both.
				Projectile atplayer = (Projectile)shots[0].Clone();
				atplayer.X = player.X;
				atplayer.Y = player.Y;
				Projectile atother = (Projectile)shots[0].Clone();
				atother.X = other.X;
				atother.Y = other.Y;
				projectiles.Add(atplayer);
				projectiles.Add(atother);
				player.Shields = 0.5f;

				Assert.Null(Frame(play));
				// Half shields halve the damage and wear from 0.5 to 0.48.
				Assert.Equal(100 - atplayer.Damage*0.5f, player.Energy, 3);
				Assert.Equal(0.48f, player.Shields, 3);
				Assert.DoesNotContain(atplayer, projectiles.Cast<Projectile>());
				// An enemy shot passes an enemy by: it stays and the other enemy keeps full
				// energy.
				Assert.Contains(atother, projectiles.Cast<Projectile>());
				Assert.Equal(GameObjectLoader.Enemy0.Energy, other.Energy);
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void ShootingAnEnemyDownScoresAndExplodes()
		{
			Run(game =>
			{
				GSS3KGame play = PlayWithoutEnemies();
				Spaceship player = Field<Spaceship>(play, "player");
				ArrayList ships = Field<ArrayList>(play, "ships");
				ArrayList projectiles = Field<ArrayList>(play, "projectiles");
				// Stopped first, so one playing afterwards proves this frame's explosion.
				foreach (SecondaryBuffer sound in GameObjectLoader.Explosions)
					sound.Stop();

				Spaceship weak = (Spaceship)GameObjectLoader.Enemy0.Clone();
				Spaceship strong = (Spaceship)GameObjectLoader.Enemy2.Clone();
				weak.X = -200;
				strong.X = 200;
				weak.Y = strong.Y = -200;
				ships.Add(weak);
				ships.Add(strong);
				// Two shots on the weak one: the second finds it destroyed, so it neither scores again
				// nor is used up.
				foreach (Spaceship target in new[] { weak, weak, strong })
				{
					Projectile shot = player.CurrentWeapon.Fire(player)[0];
					shot.X = target.X;
					shot.Y = target.Y;
					projectiles.Add(shot);
				}

				Assert.Null(Frame(play));
				Assert.DoesNotContain(weak, ships.Cast<Spaceship>());
				Assert.Contains(strong, ships.Cast<Spaceship>());
				// One laser hit takes 5 from the stronger enemy, which survives.
				Assert.Equal(GameObjectLoader.Enemy2.Energy - 5, strong.Energy);
				// Only the kill scores: the weak enemy's score times SpriteScore.
				Assert.Equal(weak.Score*Game.options.SpriteScore, player.Score);
				// The second shot at the weak enemy is the one left.
				Assert.Single(projectiles.Cast<Projectile>(), p => p.Owner == player);
				Assert.Contains(GameObjectLoader.Explosions, sound => sound.Status.Playing);
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void WeaponPowerupsAddTheKindsInOrderAndControlKeysCycleThem()
		{
			Run(game =>
			{
				// Seven weapon powerups add the next seven kinds after the laser, giving eight.
				Spaceship ship = new Spaceship(100, 200, 1, 0);
				ship.AddWeapon(new LaserWeapon());
				for (int i = 0; i < 8; i++)
					new WeaponPowerup().DoPowerup(ship);
				Assert.Equal(8, ship.WeaponCount);
				string[] names = new string[8];
				// NextWeapon steps through them in the order they were added.
				for (int i = 0; i < 8; i++, ship.NextWeapon())
					names[i] = ship.CurrentWeapon.GetType().Name;
				Assert.Equal(new[] { "LaserWeapon", "DoubleLaserWeapon", "PlasmaWeapon", "DoublePlasmaWeapon", "MissileWeapon", "DoubleMissileWeapon", "LaserSpreadWeapon", "AnihilatorWeapon" }, names);

				GSS3KGame play = new GSS3KGame();
				play.Paused = true;
				Spaceship player = Field<Spaceship>(play, "player");
				// Adding a weapon leaves the current one as it was.
				player.AddWeapon(new DoubleLaserWeapon());
				Assert.Equal("Laser", player.CurrentWeapon.Name);
				int shortname = WeaponNamePixels(play);
				// One Control tap moves to Double Laser with Bloops[2], and the longer name lights
				// more pixels.
				Assert.Null(Tap(play, Keys.ControlKey, 37));
				Assert.Equal("Double Laser", player.CurrentWeapon.Name);
				Assert.True(GameObjectLoader.Bloops[2].Status.Playing);
				Assert.True(WeaponNamePixels(play) > shortname);
				// The other tap steps back to Laser with Bloops[1].
				Assert.Null(Tap(play, Keys.ControlKey, 105));
				Assert.Equal("Laser", player.CurrentWeapon.Name);
				Assert.True(GameObjectLoader.Bloops[1].Status.Playing);
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		private static int WeaponNamePixels(GSS3KGame play)
		{
			// Counts yellow pixels, strong red and green with little blue, in a strip at the
			// bottom left where the weapon name is drawn.
			play.Render();
			int lit = 0;
			for (int x = 0; x < 300; x++)
				for (int y = 546; y < 566; y++)
					if (Pixel(x, y).R > 100 && Pixel(x, y).G > 100 && Pixel(x, y).B < 60)
						lit++;
			return lit;
		}

		[Fact]
		public void EachKindFiresItsTemplatesWithItsSound()
		{
			Run(game =>
			{
				// The annihilator fires the three bubble templates.
				Projectile[] bubbles = { GameObjectLoader.BubbleLaser, GameObjectLoader.BubblePlasma, GameObjectLoader.BubbleMissile };
				var kinds = new[]
				{
					new { Weapon = (Weapon)new LaserWeapon(), Sound = 0, Shots = new[] { GameObjectLoader.Laser } },
					new { Weapon = (Weapon)new DoubleLaserWeapon(), Sound = 1, Shots = new[] { GameObjectLoader.Laser, GameObjectLoader.Laser } },
					new { Weapon = (Weapon)new PlasmaWeapon(), Sound = 2, Shots = new[] { GameObjectLoader.Plasma } },
					new { Weapon = (Weapon)new DoublePlasmaWeapon(), Sound = 3, Shots = new[] { GameObjectLoader.Plasma, GameObjectLoader.Plasma } },
					new { Weapon = (Weapon)new LaserSpreadWeapon(), Sound = 4, Shots = new[] { GameObjectLoader.Laser, GameObjectLoader.Laser, GameObjectLoader.Laser } },
					new { Weapon = (Weapon)new MissileWeapon(), Sound = 5, Shots = new[] { GameObjectLoader.Missile } },
					new { Weapon = (Weapon)new DoubleMissileWeapon(), Sound = 5, Shots = new[] { GameObjectLoader.Missile, GameObjectLoader.Missile } },
					new { Weapon = (Weapon)new AnihilatorWeapon(), Sound = 6, Shots = bubbles },
				};
				Spaceship ship = new Spaceship(100, 200, 1, 0);
				ship.X = 50;
				ship.Y = 60;
				foreach (var kind in kinds)
				{
					// Only this kind's sound may be playing afterwards.
					foreach (SecondaryBuffer sound in GameObjectLoader.FiringSounds)
						sound.Stop();
					Projectile[] shots = kind.Weapon.Fire(ship);
					// Each kind fires its templates in order, matched by texture.
					Assert.Equal(kind.Shots.Select(p => p.Texture), shots.Select(p => p.Texture));
					// Every shot belongs to the ship, starts at its Y and flies up with some
					// damage.
					Assert.All(shots, p => Assert.True(p.Owner == ship && p.VY < 0 && p.Damage > 0 && Math.Abs(p.Y - ship.Y) < 1));
					// X plus VX is where a shot is after one time unit, so all must differ: no two
					// shots of a kind share a path.
					Assert.Equal(shots.Length, shots.Select(p => p.X + p.VX).Distinct().Count());
					for (int i = 0; i < GameObjectLoader.FiringSounds.Length; i++)
						Assert.Equal(i == kind.Sound, GameObjectLoader.FiringSounds[i].Status.Playing);
				}
			});
		}
	}
}
