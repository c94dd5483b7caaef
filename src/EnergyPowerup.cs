/*
 * Pickup adding 20 to a ship's Energy, which the Spaceship setter caps at 100.
 */
namespace Frameworkv3
{
	public class EnergyPowerup : Powerup
	{
		public EnergyPowerup()
		{
			Texture = GameObjectLoader.PowerupTextures[0];
			Scale = 1f; Center(); // Centering changes the "anchor" point
		}
		public override void DoPowerup(Spaceship s)
		{
			s.Energy += 20.0f;
		}
	}
}
