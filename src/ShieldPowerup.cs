/*
 * Pickup adding 20 to Shields; the setter clamps to 1, so one pickup fills shields fully.
 */
namespace Frameworkv3
{
	public class ShieldPowerup : Powerup
	{
		public ShieldPowerup()
		{
			Texture = GameObjectLoader.PowerupTextures[1];
			Scale = 1f; Center(); // Centering changes the "anchor" point
		}
		public override void DoPowerup(Spaceship s)
		{
			s.Shields += 20.0f;
		}
	}
}
