/*
 * Pickup that grants the next weapon in a fixed ladder, chosen by how many weapons the ship
 * already holds.
 */
namespace Frameworkv3
{
	public class WeaponPowerup : Powerup
	{
		public WeaponPowerup()
		{
			Texture = GameObjectLoader.PowerupTextures[2];
			Scale = 1f; Center(); // Centering changes the "anchor" point
		}
		public override void DoPowerup(Spaceship s)
		{
			// Holding 1 to 7 weapons adds one more (e.g. holding 3 adds DoublePlasmaWeapon);
			// holding 0 or 8 or more leaves the list unchanged.
			switch(s.WeaponCount)
			{
				case 1:
				s.AddWeapon(new DoubleLaserWeapon());
				break;
				case 2:
				s.AddWeapon(new PlasmaWeapon());
				break;
				case 3:
				s.AddWeapon(new DoublePlasmaWeapon());
				break;
				case 4:
				s.AddWeapon(new MissileWeapon());
				break;
				case 5:
					s.AddWeapon(new DoubleMissileWeapon());
				break;
				case 6:
				s.AddWeapon(new LaserSpreadWeapon());
				break;
				case 7:
				s.AddWeapon(new AnihilatorWeapon());
				break;
			}
		}
	}
}
