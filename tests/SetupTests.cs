/*
 * Checks that Setup writes its choices into a DeviceOptions when OK is clicked, and that
 * GameObjectLoader.LoadEverything fills its textures, templates and sounds for each of the three
 * sprite sets. The loader is global, so the last set loaded is the one other tests rely on.
 */
using System.Windows.Forms;
using Frameworkv3;
using Xunit;
using static GSS3K.Tests.Harness;

namespace GSS3K.Tests
{
	/// <summary>
	/// The Setup dialog and the three sprite sets that its options load.
	/// </summary>
	public class SetupTests
	{
		[Fact]
		public void OkFillsTheOptionsFromTheChoices()
		{
			Run(game =>
			{
				DeviceOptions options = new DeviceOptions();
				Setup setup = new Setup(options);
				setup.Show();
				ListBox modes = Field<ListBox>(setup, "graphicsbox");
				// The graphics list offers only 800x600.
				Assert.Single(modes.Items);
				Assert.StartsWith("800x600 (", (string)modes.Items[0]);
				// The radio buttons are reached by field name and checked in place of clicks.
				foreach (string choice in new[] { "spriteset2", "pspeed3", "pscore3", "psize2" })
					Field<RadioButton>(setup, choice).Checked = true;
				setup.AcceptButton.PerformClick();

				Assert.True(options.Windowed);
				Assert.Equal(2, options.SpriteSet);
				Assert.Equal(3, options.SpriteSpeed);
				// The third score choice gives a score multiplier of -5.
				Assert.Equal(-5, options.SpriteScore);
				Assert.Equal(2, options.SpriteSize);
				Assert.Equal(800, options.GraphicsMode.Width);
				Assert.Equal(600, options.GraphicsMode.Height);
				Assert.False(options.UseJoystick);
				// OK also hides the dialog.
				Assert.False(setup.Visible);
			});
		}

		[Fact]
		public void EachSpriteSetLoadsItsArtSoundsAndTemplates()
		{
			Run(game =>
			{
				// Set, speed option, size option; then ship textures, speed and scale. The last
				// one puts back what the other tests use.
				foreach (float[] set in new[] { new[] { 2f, 2, 2, 7, 400, 3 }, new[] { 3f, 3, 3, 6, 50, 0.5f }, new[] { 1f, 1, 1, 3, 200, 0.25f } })
				{
					// Each call replaces the loader's global textures and templates.
					GameObjectLoader.LoadEverything((int)set[0], (int)set[1], (int)set[2]);
					Assert.Equal((int)set[3], GameObjectLoader.ShipTextures.Length);
					Assert.Equal((int)set[3], GameObjectLoader.ShipTexturesB.Length);
					Assert.Equal(set[4], GameObjectLoader.Player.Speed);
					Assert.Equal(set[5], GameObjectLoader.Player.XScale);
					Assert.Equal(set[5], GameObjectLoader.Player.YScale);
					// The player and enemy templates take their textures from the loaded arrays,
					// so a reload updates them together.
					Assert.Same(GameObjectLoader.ShipTextures[0], GameObjectLoader.Player.Texture);
					Assert.Same(GameObjectLoader.ShipTexturesB[0], GameObjectLoader.Player.FireTexture);
					Assert.Same(GameObjectLoader.ShipTextures[1], GameObjectLoader.Enemy0.Texture);
					Assert.Same(GameObjectLoader.ProjectileTextures[0], GameObjectLoader.Laser.Texture);
					Assert.Same(GameObjectLoader.BubbleProjectileTextures[2], GameObjectLoader.BubbleMissile.Texture);
					Assert.Equal(7, GameObjectLoader.FiringSounds.Length);
					// Every bloop, explosion and music buffer must have loaded.
					Assert.All(new[] { GameObjectLoader.Bloops, GameObjectLoader.Explosions, GameObjectLoader.Music }, sounds => Assert.DoesNotContain(null, sounds));
				}
			});
		}
	}
}
