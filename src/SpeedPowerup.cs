/*
 * Pickup adding 50 to a ship's Speed; the Speed property has no upper limit.
 */
namespace Frameworkv3
{
	public class SpeedPowerup : Powerup
	{
		public SpeedPowerup()
		{
			Texture = GameObjectLoader.PowerupTextures[3];
			Scale = 1f; Center(); // Centering changes the "anchor" point
		}
		public override void DoPowerup(Spaceship s)
		{
			s.Speed += 50.0f;
		}
	}
}
