/*
 * Checks what the play screen draws and the sizes collisions use, by rendering and reading single
 * pixels. World 0,0 lands at screen 400,300, so a point's pixel is its world position plus that
 * offset. Sprites are also drawn directly through a Camera to test turning about the anchor and
 * the flame texture.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Frameworkv3;
using Microsoft.DirectX.Direct3D;
using Xunit;
using static GSS3K.Tests.Harness;

namespace GSS3K.Tests
{
	/// <summary>
	/// What the play screen shows, and the sizes that collisions use.
	/// </summary>
	public class SpriteTests
	{
		/// <summary>
		/// The play screen's clear colour, seen wherever nothing is drawn.
		/// </summary>
		private static readonly Color Background = Color.FromArgb(8, 8, 32);

		[Fact]
		public void PlayScreenShowsBackgroundPlayerEnemiesAndPowerupsWhereTheyAre()
		{
			Run(game =>
			{
				GSS3KGame play = new GSS3KGame();
				Assert.Null(Frame(play));
				ArrayList ships = Field<ArrayList>(play, "ships");
				// The first frame spawns a wave, so index 1 is an enemy just above the top.
				Spaceship enemy = (Spaceship)ships[1];
				Assert.InRange(enemy.Y, -500, -480);
				// Turned by pi so it faces down.
				Assert.Equal(3.1415927f, enemy.Angle);
				Frames(play, 0.2);
				// Falling at 200 for 0.2 s moves it about 40, past -490.
				Assert.True(enemy.Y > -490);

				// The player is 64 pixels scaled by 0.25, centred at world 0, 100.
				enemy.X = -200;
				enemy.Y = 0;
				enemy.VY = 0;
				Powerup powerup = new EnergyPowerup();
				powerup.X = 200;
				powerup.Y = -100;
				Field<ArrayList>(play, "powerups").Add(powerup);
				play.Render();
				Assert.Equal(Background, Pixel(10, 300));
				// World 0,100 becomes pixel 400,400; 16 pixels wide, the player spans 392 to 408,
				// so 390 and 410 show the background.
				Assert.Equal(Color.FromArgb(0, 200, 0), Pixel(394, 406));
				Assert.Equal(Color.FromArgb(0, 200, 0), Pixel(406, 394));
				Assert.Equal(Background, Pixel(390, 400));
				Assert.Equal(Background, Pixel(410, 400));
				// The enemy at world -200,0 shows at 200,300, and the powerup at 200,-100 at
				// 600,200.
				Assert.Equal(Color.FromArgb(200, 60, 60), Pixel(200, 300));
				Assert.Equal(Color.FromArgb(255, 64, 64), Pixel(600, 200));
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void HudBarsEndAt790TwentyHighAndShrinkWithEnergyAndShields()
		{
			Run(game =>
			{
				GSS3KGame play = new GSS3KGame();
				play.Paused = true;
				play.Render();
				// Scaled images fade over their outer few pixels, so the checks stay 4 pixels in.
				Assert.True(Pixel(394, 580).R > 100 && Pixel(786, 574).R > 100 && Pixel(786, 586).R > 100);
				// The energy bar ends before 792 and spans y 570 to 590, so 568 and 592 are
				// background.
				Assert.Equal(Background, Pixel(792, 580));
				Assert.Equal(Background, Pixel(600, 568));
				Assert.Equal(Background, Pixel(600, 592));
				// The blue shield bar runs along y 556 with no red in it, and the energy bar has
				// no green.
				Assert.True(Pixel(394, 556).B > 100 && Pixel(786, 556).B > 100);
				Assert.True(Pixel(394, 556).R < 30 && Pixel(786, 580).G < 30);

				Spaceship player = Field<Spaceship>(play, "player");
				player.Shields = 0;
				// The full bar runs about 400 pixels from 390 to 790; at half energy it keeps the
				// right half, 590 to 790.
				player.Energy = 50;
				play.Render();
				Assert.True(Pixel(594, 580).R > 100);
				Assert.Equal(Background, Pixel(586, 580));
				// No shields leaves no blue bar.
				Assert.Equal(Background, Pixel(700, 556));
				Assert.True(Tap(play, Keys.Escape).Terminated);
			});
		}

		[Fact]
		public void SpriteTurnsAboutItsAnchorAndDrawsItsFlame()
		{
			Run(game =>
			{
				// Screen-sized camera centred at 400,300, so world and screen pixels line up.
				Camera screen = new Camera(800, 600, 400, 300);
				Frameworkv3.Sprite bar = new Frameworkv3.Sprite();
				bar.Texture = GameObjectLoader.PowerBars[0];
				bar.FireTexture = GameObjectLoader.PowerBars[1];
				bar.X = 400;
				bar.Y = 300;
				Game.devices.Graphics.Clear(ClearFlags.Target, Color.Black, 1.0f, 0);
				bar.Draw(Game.devices.Sprite, screen);
				// Unturned, the bar reaches right of its anchor at 400,300 but not left of it.
				Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(460, 306));
				Assert.Equal(Color.FromArgb(0, 0, 0), Pixel(396, 296));

				// Turning by pi about the anchor maps 460,306 to 340,294, so the flame shows only
				// on the left.
				bar.Angle = 3.1415927f;
				Game.devices.Graphics.Clear(ClearFlags.Target, Color.Black, 1.0f, 0);
				bar.DrawFire(Game.devices.Sprite, screen);
				Assert.Equal(Color.FromArgb(0, 0, 255), Pixel(340, 294));
				Assert.Equal(Color.FromArgb(0, 0, 0), Pixel(460, 306));

				// Centred and doubled, the bar covers both sides but is too thin to reach 10
				// pixels below the centre.
				bar.Center();
				bar.Scale = 2;
				Game.devices.Graphics.Clear(ClearFlags.Target, Color.Black, 1.0f, 0);
				bar.Draw(Game.devices.Sprite, screen);
				Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(340, 294));
				Assert.Equal(Color.FromArgb(255, 0, 0), Pixel(460, 306));
				Assert.Equal(Color.FromArgb(0, 0, 0), Pixel(400, 310));
			});
		}

		[Fact]
		public void ShotsHitWhatTheyOverlapOnScreen()
		{
			Run(game =>
			{
				Spaceship enemy = (Spaceship)GameObjectLoader.Enemy0.Clone();
				Projectile laser = (Projectile)GameObjectLoader.Laser.Clone();
				// The enemy stays at 0,0; only the laser moves.
				enemy.CalculateBounding();
				// The enemy is 16 pixels square and the laser 8 by 16, both centred.
				foreach (float[] place in new[] { new[] { 10f, 0, 1 }, new[] { 13f, 0, 0 }, new[] { 0, 15f, 1 }, new[] { 0, 17f, 0 } })
				{
					laser.X = place[0];
					laser.Y = place[1];
					laser.CalculateBounding();
					Assert.Equal(place[2] == 1, enemy.Collide(laser));
				}
			});
		}
	}
}
